/*
 * Collects a patient's weight and age on one screen and, once the weight passes range checks,
 * opens the result screen with it. Three check boxes act as one exclusive choice: kilograms,
 * pounds and ounces, or an estimate from age. SetWeight switches which inputs are shown, and
 * RefreshValues fills the kilogram field when estimating. The age picker and the drug library list
 * report back through one shared handler, which tells them apart by sender type. Entries are
 * copied into a WeightAgeSettingInputData object that the hosting HomeActivity also holds, so they
 * outlive the rebuilt view.
 */
namespace jalvera.droidapp.common.activities
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using Android.App;
	using Android.Content;
	using Android.Graphics;
	using Android.OS;
	using Android.Runtime;
	using Android.Util;
	using Android.Views;
	using Android.Widget;

	using jalvera.droidapp.common.data;
	using jalvera.droidapp.local;
	using JALVERA.Common;
	using JALVERA.Common.BL;
	using JALVERA.Common.BL.Managers;
	using JALVERA.Common.BL.PaediatricEmergencies;

	using JALVERA.Droid;
	using JALVERA.Droid.AL;
	using JALVERA.Droid.Activities;
	using JALVERA.Droid.Controls;
	using JALVERA.Droid.Helpers;

	using JALVERA.Droid.Screens;

	[Activity(Label = "@string/ApplicationLabel")]
	public class WeightAgeSettingInputPage : Android.Support.V4.App.Fragment, TextView.IOnEditorActionListener
	{
		/// <summary>
		/// Shared with HomeActivity: SaveInputValues writes entries here and hands the object back
		/// to the activity, and RestoreInputValues reads them out. It must be non-null before
		/// either of them runs.
		/// </summary>
		private WeightAgeSettingInputData myWeightAgeSettingInputData = null;
		private CheckBox chkKgs = null;
		private CheckBox chkLbs = null;
		private CheckBox chkEst = null;
		private EditTextInteger editTextPounds = null;
		private EditTextInteger editTextOunces = null;
		private EditTextInteger editTextKgs = null;

		/// <summary>
		/// Patient age as a total day count, set by the week/day picker and reset to 0 by
		/// setDefaultValues; it drives the age text and the weight estimate.
		/// </summary>
		private int miAgeDays = 0;

		private Button btnGestationAge = null;
		private Button btnSettings = null;
		private Button btnNext = null;

		private TextView ageinputtrim = null;
		private TextView settingsinputtrim = null;

		/// <summary>
		/// Taken from the second '|' field of a drug library choice and sent as the "Settings"
		/// extra; it stays 0 until a five-part choice arrives in this instance.
		/// </summary>
		private int miClassSettings = 0;
		/// <summary>
		/// Name of the chosen drug library. ShowClassSettingsButton reloads it from preferences, so
		/// a value not stored there is replaced on the next refresh.
		/// </summary>
		private string msDrugLibrarySettingValue = null;

		// ======================
		public bool gbMenuIsActive = true;
		// ======================
		// Android makes the page again through this constructor when it restores the app after the
		// process was killed; the input data is then the activity's, restored from its saved state.
		public WeightAgeSettingInputPage() : this(null)
		{
		}

		public WeightAgeSettingInputPage(WeightAgeSettingInputData weightAgeSettingInputData)
		{
			// RetainInstance keeps this object, and so its fields, across configuration changes
			// such as rotation, while the view is still rebuilt through OnCreateView.
			this.RetainInstance = true;
			// Without this call Android never asks the fragment for menu items, so
			// OnCreateOptionsMenu would not run.
			this.SetHasOptionsMenu(true);

			this.myWeightAgeSettingInputData = weightAgeSettingInputData;
		}

		// ==============
		public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
		{
			this.RetainInstance = true;
			// After the parameterless constructor the data is null, so the activity's copy is
			// taken here; every later save and restore dereferences it.
			this.myWeightAgeSettingInputData = this.myWeightAgeSettingInputData ?? ((HomeActivity)this.Activity).myWeightAgeSettingInputData;
			base.OnCreateView(inflater, container, savedInstanceState);

			Console.WriteLine(">>>(WeightAgeSettingInputPage :- OnCreateView) >>>>>>>>>>>>>>>>>>>>>>> GET savedInstanceState");
			//=======================
			View mainview = inflater.Inflate(Resource.Layout.WeightAgeSettingInputPage, null);
			Typeface tf = Typeface.CreateFromAsset(this.Activity.Assets, "fonts/Roboto-Light.ttf");
			// ======================
			this.chkKgs = mainview.FindViewById<CheckBox>(Resource.Id.chkKgs);
			// Each of the three click handlers ticks its own box, clears the other two and then
			// calls SetWeight, so exactly one unit mode is ticked after any click.
			this.chkKgs.Click += delegate
			{
				this.chkKgs.Checked = true;
				this.chkLbs.Checked = false;
				this.chkEst.Checked = false;
				this.SetWeight();
			};
			this.chkLbs = mainview.FindViewById<CheckBox>(Resource.Id.chkLbs);
			this.chkLbs.Click += delegate
			{
				this.chkKgs.Checked = false;
				this.chkLbs.Checked = true;
				this.chkEst.Checked = false;
				this.SetWeight();
			};
			this.chkEst = mainview.FindViewById<CheckBox>(Resource.Id.chkEst);
			this.chkEst.Click += delegate
			{
				this.chkKgs.Checked = false;
				this.chkLbs.Checked = false;
				this.chkEst.Checked = true;
				this.SetWeight();
			};
			// ======================
			this.editTextPounds = mainview.FindViewById<EditTextInteger>(Resource.Id.etPounds);
			this.editTextPounds.Trim = "Lbs";
			// Pounds are whole numbers from 0 to 22, in at most two characters.
			this.editTextPounds.EditTextValue.MinValue = 0;
			this.editTextPounds.EditTextValue.MaxValue = 22;
			this.editTextPounds.EditTextValue.DecimalPlaces = 0;
			this.editTextPounds.EditTextValue.MaximumLength = 2;
			this.editTextPounds.EditTextValue.SetOnEditorActionListener(this);
			this.editTextPounds.EditTextValue.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
			SetEditTextIntegerParams(this.editTextPounds, Constants.Dimensions.PoundsWidthNormal);

			this.editTextOunces = mainview.FindViewById<EditTextInteger>(Resource.Id.etOunces);
			this.editTextOunces.Trim = "Ozs";
			this.editTextOunces.EditTextValue.MinValue = 0;
			// Ounces stop at 15, the highest whole ounce below one pound of 16 ounces.
			this.editTextOunces.EditTextValue.MaxValue = 15;
			this.editTextOunces.EditTextValue.DecimalPlaces = 0;
			this.editTextOunces.EditTextValue.MaximumLength = 2;
			this.editTextOunces.EditTextValue.SetOnEditorActionListener(this);
			this.editTextOunces.EditTextValue.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
			SetEditTextIntegerParams(this.editTextOunces, Constants.Dimensions.OuncesWidthNormal);

			this.editTextKgs = mainview.FindViewById<EditTextInteger>(Resource.Id.etKgs);
			this.editTextKgs.Trim = "Kgs";
			this.editTextKgs.EditTextValue.MinValue = 0;
			this.editTextKgs.EditTextValue.MaxValue = 10;
			// Three decimals match the 0.001 kg lower bound checked in MoveToResultScreen; that
			// check also rejects anything above 9.999, although this MaxValue is 10.
			this.editTextKgs.EditTextValue.DecimalPlaces = 3;
			this.editTextKgs.EditTextValue.MaximumLength = 5;
			this.editTextKgs.EditTextValue.SetOnEditorActionListener(this);
			this.editTextKgs.EditTextValue.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
			SetEditTextIntegerParams(this.editTextKgs, Constants.Dimensions.KgsWidthNormal);
			// ======================

			this.btnGestationAge = mainview.FindViewById<Button>(Resource.Id.etGestationAge);
			this.btnGestationAge.SetTypeface(tf, TypefaceStyle.Normal);
			// Tablets get the larger trim font size; the same test repeats for each styled view
			// below.
			if (ScreenCalculations.IsTablet(this.Resources.DisplayMetrics))
			{
				this.btnGestationAge.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Tablet.PageTrim);
			}
			else
			{
				this.btnGestationAge.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Phone.PageTrim);
			}
			this.btnGestationAge.SetTypeface(tf, TypefaceStyle.Normal);
			this.btnGestationAge.Click += delegate
			{
				this.ShowDialogWeeksDaysPicker();
			};

			// =============
			this.btnSettings = mainview.FindViewById<Button>(Resource.Id.selSettings);
			this.btnSettings.SetTypeface(tf, TypefaceStyle.Normal);
			if (ScreenCalculations.IsTablet(this.Resources.DisplayMetrics))
			{
				this.btnSettings.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Tablet.PageTrim);
			}
			else
			{
				this.btnSettings.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Phone.PageTrim);
			}
			this.btnSettings.SetTypeface(tf, TypefaceStyle.Normal);
			this.btnSettings.Click += delegate
			{
				this.ShowDialogGestationWeek();
			};
			this.btnSettings.Text = this.msDrugLibrarySettingValue;
			// ===============
			this.btnNext = mainview.FindViewById<Button>(Resource.Id.btnNext);
			this.btnNext.Click += delegate
			{
				this.MoveToResultScreen();
			};
			// ===============

			TextView tv = mainview.FindViewById<TextView>(Resource.Id.TextView117);
			this.ageinputtrim = mainview.FindViewById<TextView>(Resource.Id.ageinputtrim);
			this.settingsinputtrim = mainview.FindViewById<TextView>(Resource.Id.settingsinputtrim);

			tv.SetTypeface(tf, TypefaceStyle.Normal);
			this.ageinputtrim.SetTypeface(tf, TypefaceStyle.Normal);
			this.settingsinputtrim.SetTypeface(tf, TypefaceStyle.Normal);
			if (ScreenCalculations.IsTablet(this.Resources.DisplayMetrics))
			{
				tv.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Tablet.PageTrim);
				this.ageinputtrim.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Tablet.PageTrim);
				this.settingsinputtrim.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Tablet.PageTrim);
			}
			else
			{
				tv.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Phone.PageTrim);
				this.ageinputtrim.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Phone.PageTrim);
				this.settingsinputtrim.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Phone.PageTrim);
			}

			// Invisible rather than Gone hides the settings button and its label but keeps the
			// space they take in the layout.
			this.btnSettings.Visibility = ViewStates.Invisible;
			this.settingsinputtrim.Visibility = ViewStates.Invisible;

			// The order matters: defaults first so every field has a value, then saved entries (if
			// any) overwrite them, then SetWeight applies visibility for the restored tick and
			// DisplayDates shows the restored age.
			setDefaultValues();
			DisplayDates();
			this.RestoreInputValues();
			SetWeight();
			DisplayDates();
			// ShowClassSettingsButton on the next line refills this text from preferences.
			this.btnSettings.Text = string.Empty;
			ShowClassSettingsButton();
			return mainview;
		}

		public override void OnSaveInstanceState(Android.OS.Bundle outState)
		{
			base.OnSaveInstanceState(outState);

			Console.WriteLine(">>>(WeightAgeSettingInputPage :- OnSaveInstanceState) >>>>>>>>>>>>>>>>>>>>>>> SAVE");

			// Values are written to the shared data object and the activity, not to the bundle; the
			// activity keeps that object in its own saved state.
			this.SaveInputValues();
		}
		// ==============



		private void SaveInputValues()
		{
			// HasBeenUpdated is the only thing that lets RestoreInputValues copy values back; it
			// stays false until the first save.
			this.myWeightAgeSettingInputData.HasBeenUpdated = true;

			this.myWeightAgeSettingInputData.AgeDays = this.miAgeDays;

			this.myWeightAgeSettingInputData.chkKgs = chkKgs.Checked;
			this.myWeightAgeSettingInputData.chkLbs = chkLbs.Checked;
			this.myWeightAgeSettingInputData.chkEst = chkEst.Checked;
			this.myWeightAgeSettingInputData.editTextPounds = this.editTextPounds.EditTextValue.Text;
			this.myWeightAgeSettingInputData.editTextOunces = this.editTextOunces.EditTextValue.Text;
			this.myWeightAgeSettingInputData.editTextKgs = this.editTextKgs.EditTextValue.Text;

			// The cast throws InvalidCastException if the host activity is not a HomeActivity.
			HomeActivity mainActivity = (HomeActivity)this.Activity;
			mainActivity.myWeightAgeSettingInputData = this.myWeightAgeSettingInputData;
		}

		// ===============
		public override void OnViewStateRestored(Bundle savedInstanceState)
		{
			base.OnViewStateRestored(savedInstanceState);
			// This runs after the widgets restore their own state, so the values from the shared
			// object take precedence over them.
			this.RestoreInputValues();
		}
		// ========

		private void RestoreInputValues()
		{
			// Before the first save nothing is copied, and the defaults set by setDefaultValues
			// stay in place.
			if (this.myWeightAgeSettingInputData.HasBeenUpdated)
			{
				// Any exception stops the copy at that point and is discarded, so earlier fields
				// are restored and later ones keep their previous values.
				try
				{
					this.miAgeDays = this.myWeightAgeSettingInputData.AgeDays;

					this.chkKgs.Checked = this.myWeightAgeSettingInputData.chkKgs;
					this.chkLbs.Checked = this.myWeightAgeSettingInputData.chkLbs;
					this.chkEst.Checked = this.myWeightAgeSettingInputData.chkEst;
					this.editTextPounds.EditTextValue.Text = this.myWeightAgeSettingInputData.editTextPounds;
					this.editTextOunces.EditTextValue.Text = this.myWeightAgeSettingInputData.editTextOunces;
					this.editTextKgs.EditTextValue.Text = this.myWeightAgeSettingInputData.editTextKgs;
				}
				catch
				{

				}
			}
		}

		// ===============
		// Menu =============================
		public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
		{
			// When gbMenuIsActive is false the fragment contributes no menu items at all.
			if (this.gbMenuIsActive)
			{
				inflater.Inflate(Resource.Menu.mainmenu, menu);
				System.Console.WriteLine("OnCreateOptionsMenu .... Home ON");
			}
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				case Resource.Id.help:
					showHelpInfo();
					return true;
				// Reset returns to kilogram mode with empty fields, age 0 and the library name
				// reloaded from preferences.
				case Resource.Id.resetdefault:
					setDefaultValues();
					return true;
				case Resource.Id.settings:
					showSetting();
					return true;
			}
			// Items not handled here go to the base handler, which does not consume them by
			// default.
			return base.OnOptionsItemSelected(item);
		}

		// =========TextView.IOnEditorActionListener==========
		public bool OnEditorAction(TextView v, [GeneratedEnum] Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
		{
			System.Console.WriteLine("OnEditorAction {0}", actionId);

			// Only a view with the weight id triggers a refresh; the three number fields reach
			// this listener through their inner EditTextValue.
			if (v.Id == Resource.Id.weight)
			{
				switch (actionId)
				{
					case Android.Views.InputMethods.ImeAction.Next:
					case Android.Views.InputMethods.ImeAction.Previous:
					case Android.Views.InputMethods.ImeAction.Done:
						RefreshValues();
						// Returning false leaves the action unconsumed, so the keyboard's own
						// handling of Done still takes place.
						return false;
				}
			}
			return false;
		}
		// ==============

		private void showSetting()
		{
			((HomeActivity)this.Activity).ShowPopupMenu();
		}
		private void setDefaultValues()
		{
			this.chkKgs.Checked = true;
			this.chkLbs.Checked = false;
			this.chkEst.Checked = false;
			this.editTextPounds.EditTextValue.Text = string.Empty;
			this.editTextOunces.EditTextValue.Text = string.Empty;
			this.editTextKgs.EditTextValue.Text = string.Empty;

			this.miAgeDays = 0;
			this.btnGestationAge.Text = string.Empty;

			this.SetWeight();

			this.btnSettings.Text = string.Empty;
			ShowClassSettingsButton();

		}

		// ===============
		private void ShowDialogWeeksDaysPicker()
		{
			// The picker opens at the current day count. Attaching the handler after Show still
			// catches the result, because the result only comes later from the user's choice.
			WkDayPickerDialogFragment wkDayCalendarDialogFragment = new WkDayPickerDialogFragment(this.miAgeDays, this.Resources.GetString(Resource.String.MessageBoxTitleSelectPatientAge), this.Resources.GetString(Resource.String.MessageBoxTitleOk), this.Resources.GetString(Resource.String.MessageBoxTitleCancel));
			wkDayCalendarDialogFragment.Show(this.Activity.SupportFragmentManager, "dialog");
			wkDayCalendarDialogFragment.HasChanged += d_OnHasChanged;
		}

		// ********************************
		private void ShowClassSettingsButton()
		{

			// The stored "DrugLibrary" preference is read, with "Neonatology Lite" passed as the
			// default value, and the result is shown on the button.
			string prefKeyDrugLibrary = "DrugLibrary";
			string defaultValueDrugLibrary = "Neonatology Lite";
			this.msDrugLibrarySettingValue = ManagerPreference.GetString(this.Activity, prefKeyDrugLibrary, "Default", defaultValueDrugLibrary);
			this.btnSettings.Text = this.msDrugLibrarySettingValue;
		}

		private void SetDrugLibrarySettings()
		{
			string prefKeyDrugLibrary = "DrugLibrary";
			string defaultValueDrugLibrary = "Neonatology Lite";
			// Stores msDrugLibrarySettingValue under "DrugLibrary" so that ShowClassSettingsButton
			// reads it back on the next refresh.
			ManagerPreference.SetString(this.Activity, prefKeyDrugLibrary, this.msDrugLibrarySettingValue, defaultValueDrugLibrary);
		}

		// ******************************
		private void ShowDialogGestationWeek()
		{
			// The list is built from the class settings XML asset, copying Id, Code, Name and
			// Description for each entry in order.
			AppClassSettings appClassSettings = this.GetAppClassSettingsFromAssets();

			List<ListItem> olListItemsClassList = new List<ListItem>();
			for (int i = 0; i < appClassSettings.ClassSettings.Count; i++)
			{
				ListItem listItemsClassList = new ListItem();
				listItemsClassList.Id = appClassSettings.ClassSettings[i].Id;
				listItemsClassList.Code = appClassSettings.ClassSettings[i].Code;
				listItemsClassList.Name = appClassSettings.ClassSettings[i].Name;
				listItemsClassList.Description = appClassSettings.ClassSettings[i].Description;
				olListItemsClassList.Add(listItemsClassList);
			}

			AppListItems listItems = new AppListItems();
			listItems.ListItems = olListItemsClassList;
			// Reloads the stored library name so the dialog receives the value currently saved.
			this.ShowClassSettingsButton();

			// ===
			SelectionListDialogFragment settingListDialogFragment = new SelectionListDialogFragment("SETTINGS", listItems, this.msDrugLibrarySettingValue, this.Resources.GetString(Resource.String.MessageBoxTitleClassSettings), this.Resources.GetString(Resource.String.MessageBoxTitleOk), this.Resources.GetString(Resource.String.MessageBoxTitleCancel));
			// Both dialogs use the tag "dialog" and the same handler, d_OnHasChanged.
			settingListDialogFragment.Show(this.Activity.SupportFragmentManager, "dialog");
			settingListDialogFragment.HasChanged += d_OnHasChanged;
		}

		// ************************************************************************
		private AppClassSettings GetAppClassSettingsFromAssets()
		{
			// The file name is appended directly to the XML data folder constant, so that constant
			// must end with its separator.
			string sDataFile = string.Format("{0}{1}", Constants.DataLocation.XML, "classsettings.xml");
			Stream xmlStream = HelperAssets.GetAssetsStream(this.Activity, sDataFile);
			AppClassSettings appClassSettings = ClassSettingManager.PopulateAppClassSettingsFromStream(xmlStream);

			return appClassSettings;
		}

		// ===============
		void d_OnHasChanged(object sender, MyEventArgs e)
		{

			// For example, "x|3|Name|y|z" splits into five parts: miClassSettings becomes 3 and
			// "Name" is saved as the library. Any other part count is not saved, and the
			// RefreshValues call at the end reloads the stored name, dropping it.
			if (sender is SelectionListDialogFragment && e.ReturnValue != string.Empty)
			{
				this.msDrugLibrarySettingValue = e.ReturnValue;
				String[] values = e.ReturnValue.Split('|');

				if (values.Length == 5)
				{
					// Convert.ToInt32 throws FormatException when the second part is not an
					// integer.
					this.miClassSettings = Convert.ToInt32(values[1]);
					msDrugLibrarySettingValue = values[2];
					this.SetDrugLibrarySettings();
				}
			}

			if (sender is WkDayPickerDialogFragment && e.ReturnValue != string.Empty)
			{
				// The picker returns the age as a day count in text form.
				this.miAgeDays = Convert.ToInt32(e.ReturnValue);
				DisplayDates();
			}

			// This runs for either sender; with Est ticked, a new age re-estimates the weight at
			// once.
			RefreshValues();
		}

		// ===============
		private void DisplayDates()
		{
			// The button text is built from the single day count by the helper; at age 0 it still
			// gets whatever text the helper returns for 0.
			this.btnGestationAge.Text = HelperDrugsFormulaCalculator.ConvertDaystoWeeksDaysText(this.miAgeDays);
		}

		// ===============
		private void SetWeight()
		{
			// The age controls start hidden and appear only in Est mode, the only mode that uses
			// age.
			this.btnGestationAge.Visibility = ViewStates.Gone;
			this.ageinputtrim.Visibility = ViewStates.Gone;
			if (this.chkKgs.Checked || this.chkEst.Checked)
			{
				this.editTextKgs.Visibility = ViewStates.Visible;
				this.editTextKgs.EditTextValue.Enabled = true;
				this.editTextPounds.Visibility = ViewStates.Gone;
				this.editTextOunces.Visibility = ViewStates.Gone;

				if (this.chkEst.Checked)
				{
					// In Est mode the kilogram field is shown but disabled, because RefreshValues
					// writes the estimate into it.
					this.editTextKgs.EditTextValue.Enabled = false;
					this.btnGestationAge.Visibility = ViewStates.Visible;
					this.ageinputtrim.Visibility = ViewStates.Visible;
				}
			}

			if (this.chkLbs.Checked)
			{

				this.editTextKgs.Visibility = ViewStates.Gone;
				// Lbs mode hides the kilogram field and shows the pounds and ounces pair instead.
				this.editTextKgs.Enabled = true;
				this.editTextPounds.Visibility = ViewStates.Visible;
				this.editTextOunces.Visibility = ViewStates.Visible;

			}

			// Calling this here means ticking Est fills in the estimate immediately.
			this.RefreshValues();
		}

		// ===============
		private void RefreshValues()
		{
			// ###############################################################
			if (this.chkEst.Checked)
			{
				// The estimate uses the neonatal category, the current age in days and gender
				// "Unknown". It is written as text with double.ToString, which follows the current
				// culture's number format.
				double weight = WeightManager.CalculateWeight("NEONATAL", this.miAgeDays, "Unknown");
				this.editTextKgs.EditTextValue.Text = weight.ToString();
			}
			// Every refresh also reloads the library name from preferences, which overrides any
			// value that was not stored there.
			ShowClassSettingsButton();
		}

		// ***********************
		private void showHelpInfo()
		{
			// A downloaded instructions file is looked for in the folder .NET reports as
			// MyDocuments. If it is missing, the bundled placeholder page from the app's assets is
			// shown.
			string appFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
			string fileName = "neonatology_instructions.html";
			string filePath = string.Empty;

			if(System.IO.File.Exists(string.Format("{0}/{1}", appFolder, fileName)))
            {
				filePath = string.Format("file:///{0}/{1}", appFolder, fileName);
            }
			else
            {
				fileName = "HTML/noinstructions.html";
				filePath = string.Format("file:///android_asset/{0}", fileName);
			}

			// BrowserActivity receives the file URL plus fixed location, title and application
			// name extras.
			Intent intent = new Intent(this.Activity, typeof(BrowserActivity));
			intent.PutExtra("UrlFileName", filePath);
			intent.PutExtra("UrlLocation", "Internal");
			intent.PutExtra("UrlTitle", "Instructions");
			intent.PutExtra("ApplicationName", "Neonatology Lite");
			this.StartActivity(intent);
		}

		// ******************************
		private void MoveToResultScreen()
		{
			// Refreshing first makes an Est weight match the current age before the kilogram text
			// is read.
			this.RefreshValues();
			double mdWeight = HelperDrugsFormulaCalculator.CalcWeightInKgs(chkKgs.Checked, chkEst.Checked, editTextKgs.EditTextValue.Text, editTextPounds.EditTextValue.Text,editTextOunces.EditTextValue.Text);

			// The checks run in order. A result of 0 gives the first message, 0.0005 the second,
			// 10.2 the third, and 3.25 passes on to LoadResults.
			if (mdWeight <= 0)
			{
				ShowValidationMessage("Please enter the weight of the patient or tick 'Est' and system will estimate weight based on gender/age.");
			}
			else if (mdWeight < 0.001)
			{
				ShowValidationMessage("Minimum weight not exceeded. Weight must be at least 0.001Kg.");
			}
			else if (mdWeight > 9.999)
			{
				ShowValidationMessage("Maximum weight exceeded. Weight can not be greater than 9.999kgs.");
			}
			else
			{
				string msGender = "Male"; // Required for API Call
				// The age goes through as the raw day count, widened to double.
				double mdAge = this.miAgeDays; // Required for API Call
				this.LoadResults(msGender, mdAge, mdWeight);
			}
		}


		private void LoadResults(string msGender, double mdAge, double mdWeight)
		{
			// A tablet, or any device turned to 90 or 270 degrees, is labelled "iPad"; otherwise
			// it is "iPhone". The label feeds GetNeonatalTitle only.
			SurfaceOrientation rotation = this.Activity.WindowManager.DefaultDisplay.Rotation;
			string sOS = "iPhone";
			if (ScreenCalculations.IsTablet(this.Resources.DisplayMetrics) || rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270) 
			{
				sOS = "iPad";
			}

			string myTitle = HelperDrugsFormulaCalculator.GetNeonatalTitle(sOS, chkKgs.Checked, chkLbs.Checked, chkEst.Checked, this.miAgeDays, this.editTextKgs.EditTextValue.Text, this.editTextPounds.EditTextValue.Text, this.editTextOunces.EditTextValue.Text);

			// ======================
			Intent intent = new Intent(this.Activity, typeof(PinnedClassScreen));
			intent.PutExtra("Title", myTitle);
			intent.PutExtra("DataLocation", "XML/");
			intent.PutExtra("WeightInKgs", mdWeight.ToString());
			intent.PutExtra("AgeinDay", mdAge.ToString());
			intent.PutExtra("Gender", msGender);
			intent.PutExtra("Settings", this.miClassSettings.ToString());
			intent.PutExtra("ClassHeaderName", string.Empty);

			this.StartActivity(intent);
		}

		// ===========
		private void ShowValidationMessage(string psMessage)
		{
			// The dialog can be cancelled, and its single button uses the Cancel text with an
			// empty handler, so pressing it only dismisses the message.
			AlertDialog.Builder alert = new AlertDialog.Builder(this.Activity);
			alert.SetCancelable(true);

			alert.SetTitle("Validation");
			alert.SetMessage(psMessage);

			alert.SetPositiveButton(Resource.String.MessageBoxTitleCancel, (s, e) => { });
			alert.Show();
		}

		// ===========
		private void SetEditTextIntegerParams(EditTextInteger pobjField, int piEditTextWidth)
		{
			// On tablets the phone width in dp is multiplied by TabletToPhoneRatio before
			// converting to pixels, and the trim text is 24 instead of 14.
			if (ScreenCalculations.IsTablet(this.Resources.DisplayMetrics))
			{
				pobjField.EditTextValue.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Tablet.PageTrim);
				pobjField.EditTextValue.SetWidth(ScreenCalculations.ConvertDpsToPixels(piEditTextWidth * Constants.Dimensions.TabletToPhoneRatio, this.Resources.DisplayMetrics.Density));
				pobjField.TrimSize = 24;
			}
			else
			{
				pobjField.EditTextValue.SetWidth(ScreenCalculations.ConvertDpsToPixels(piEditTextWidth, this.Resources.DisplayMetrics.Density));
				pobjField.EditTextValue.SetTextSize(ComplexUnitType.Dip, Constants.FontSizes.Phone.PageTrim);
				pobjField.TrimSize = 14;
			}
		}
	}
}
