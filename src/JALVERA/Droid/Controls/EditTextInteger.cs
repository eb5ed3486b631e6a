/*
 * Provides a number field with a unit label beside it. The inner EditTextNumber rejects any edit
 * that breaks its limits by putting back the last accepted text.
 */
using System.Globalization;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace JALVERA.Droid.Controls
{
    /// <summary>A number field with its trim label (the unit) beside it.</summary>
    public class EditTextInteger : LinearLayout
    {
        private readonly TextView mTrim;

        public EditTextInteger(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            // The value field gets the weight id, so lookups by that id find the inner field
            // rather than this layout.
            EditTextValue = new EditTextNumber(context) { Id = Resource.Id.weight };
            mTrim = new TextView(context);
            AddView(EditTextValue);
            AddView(mTrim);
        }

        public EditTextNumber EditTextValue { get; }

        public string Trim
        {
            get { return mTrim.Text; }
            set { mTrim.Text = value; }
        }

        public float TrimSize
        {
            get { return mTrim.TextSize; }
            // The value set here is taken in dip.
            set { mTrim.SetTextSize(ComplexUnitType.Dip, value); }
        }
    }

    /// <summary>An EditText that refuses text breaking its range, decimal places or length.</summary>
    public class EditTextNumber : EditText
    {
        private string msLastValid = string.Empty;

        public double MinValue;
        public double MaxValue;
        public int DecimalPlaces;
        public int MaximumLength;

        public EditTextNumber(Context context) : base(context)
        {
            // Valid text is remembered. Invalid text is replaced by the last valid text, which
            // raises TextChanged again with text that passes.
            TextChanged += (sender, e) =>
            {
                if (IsValid(Text)) msLastValid = Text;
                else Text = msLastValid;
            };
        }

        /// <summary>
        /// Empty text is always accepted. Example with DecimalPlaces 1: "2.5" passes, while "2.55"
        /// has two decimals and fails. A trailing point, as in "2.", is trimmed before parsing.
        /// With DecimalPlaces 0, any point fails. AllowDecimalPoint permits no sign, so "-" fails.
        /// </summary>
        private bool IsValid(string psText)
        {
            if (psText.Length == 0) return true;
            int liPoint = psText.IndexOf('.');
            int liDecimals = liPoint < 0 ? 0 : psText.Length - liPoint - 1;
            return psText.Length <= MaximumLength && liDecimals <= DecimalPlaces && (liPoint < 0 || DecimalPlaces > 0)
                && double.TryParse(psText.TrimEnd('.'), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out double ldValue)
                && ldValue >= MinValue && ldValue <= MaxValue;
        }
    }
}
