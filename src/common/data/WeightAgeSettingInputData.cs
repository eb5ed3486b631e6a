namespace jalvera.droidapp.common.data
{
    /// <summary>
    /// The Home page's input, saved in the activity's state so that it survives recreation.
    /// </summary>
    public class WeightAgeSettingInputData : Java.Lang.Object, Java.IO.ISerializable
    {
        public bool HasBeenUpdated;
        public int AgeDays;
        public bool chkKgs;
        public bool chkLbs;
        public bool chkEst;
        public string editTextPounds;
        public string editTextOunces;
        public string editTextKgs;
    }
}
