using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Widget;
using Device;
using JALVERA.Common.BL.Managers;
using JALVERA.Common.BL.PaediatricEmergencies;
using JALVERA.Droid.AL;
using JALVERA.Droid.Helpers;
using JALVERA.Droid.Logic.V0100;
using Xunit;
using Actions = JALVERA.Droid.AL.StartUpChecks.Actions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs, driven through the device as a user would, each on a phone with fresh data.</summary>
public class AppTests
{
    /// <summary>
    /// A new GUID in the path means each test starts on a data folder that no earlier run has
    /// written to.
    /// </summary>
    private readonly string msDataDir = Path.Combine(Path.GetTempPath(), "jalvera-test-" + Guid.NewGuid());

    /// <summary>Starts the app, closes the first launch's disclaimer, then runs the commands; returns the last screen.</summary>
    private string Home(params string[] commands)
    {
        // On fresh data the first start shows the disclaimer page, so its asset path must appear
        // on the first screen.
        Assert.Contains("HTML/disclaimer.html", Phone.Start(msDataDir));
        // "back" closes the disclaimer and seeds the fold. Each command then runs in order, and
        // only the last command's screen is returned.
        return commands.Aggregate(Phone.Do("back"), (screen, command) => Phone.Do(command));
    }

    /// <summary>
    /// Reads the live view by resource id, not the screen text. An id that is missing gives a null
    /// view, so the read throws.
    /// </summary>
    private static string Text(int id) => Host.Top.FindViewById<TextView>(id).Text;

    [Fact]
    public void StartShowsHomeWithEightDrawerEntries()
    {
        Assert.Contains("#btnNext \"Next\"", Home());
        string drawer = Phone.Do("option home");
        // Rows are numbered from 0, so row 7 present and row 8 absent means exactly eight entries.
        Assert.Contains("row 7  Drug Library", drawer);
        Assert.DoesNotContain("row 8", drawer);
        Assert.Contains("options: \n", drawer.Replace("\r", ""));
    }

    [Fact]
    public void LaterLaunchesAskForAReviewThenSocialMediaAndStoreTheAnswers()
    {
        // Home() is launch 1. Launches 2 and 3 show nothing, launch 4 asks for a review and launch
        // 5 for social media, the same order as the direct check in the next test.
        Home();
        Assert.DoesNotContain("Enjoying", Phone.Start(msDataDir));
        Phone.Start(msDataDir);
        Assert.Contains("Enjoying the app?", Phone.Start(msDataDir));
        Phone.Do("tap No thanks");
        Assert.Contains("Follow us?", Phone.Start(msDataDir));
        Assert.Contains("| Social Media", Phone.Do("tap Show me"));
        // After both answers, each counter holds 9999, and later launches no longer ask.
        Assert.Equal("9999", ManagerPreference.GetString(Host.Top, "ReviewCounter", "", "Neonatology Lite"));
        Assert.Equal("9999", ManagerPreference.GetString(Host.Top, "SocialNetworkCounter", "", "Neonatology Lite"));
        Assert.DoesNotContain("Rate now", Phone.Start(msDataDir));
        Assert.DoesNotContain("Rate now", Phone.Start(msDataDir));
    }

    [Fact]
    public void StartUpChecksCountLaunchesAndLaterStartsTheCountAgain()
    {
        Home();
        // Uses library name "Test", whose counters are separate from "Neonatology Lite", so the
        // count starts again at FirstLoad even though Home() has already launched once.
        Actions Launch() => StartUpChecks.ShowDisclaimer(Host.Top, "", "Test", false, true);
        Assert.Equal(new[] { Actions.FirstLoad, Actions.None, Actions.None, Actions.ShowReview, Actions.ShowSocialNetwork, Actions.None, Actions.ShowReview2 },
            Enumerable.Range(0, 7).Select(i => Launch()));
        // Setting the counter back to 0 starts the count again. From there the review comes on the
        // third launch, not the fourth as after FirstLoad.
        ManagerPreference.SetString(Host.Top, "ReviewCounter", "0", "Test");
        Assert.Equal(new[] { Actions.None, Actions.None, Actions.ShowReview }, Enumerable.Range(0, 3).Select(i => Launch()));
        Assert.Equal(Actions.None, StartUpChecks.ShowDisclaimer(Host.Top, "", "Test", false, false));
    }

    [Fact]
    public void DrawerShowsEachPageOnceAndHomeButtonReturnsHome()
    {
        Home("option home");
        string support = Phone.Do("row 1");
        Assert.Contains("Neonatology Lite | Support", support);
        Assert.Contains("Email support", support);
        var fragment = ((Android.Support.V4.App.FragmentActivity)Host.Top).SupportFragmentManager.FindFragmentByTag("Support");
        Assert.Contains("#btnNext", Phone.Do("tap btnHome"));
        Phone.Do("option home");
        Phone.Do("row 1");
        // Opening the page a second time reuses the same fragment instance found by its tag; the
        // drawer does not make a new one.
        Assert.Same(fragment, ((Android.Support.V4.App.FragmentActivity)Host.Top).SupportFragmentManager.FindFragmentByTag("Support"));
    }

    [Fact]
    public void BackReturnsHomeThenAsksToExit()
    {
        Home("option home", "row 3");
        Assert.Contains("| Home", Phone.Do("back"));
        Assert.Contains("Do you want to exit", Phone.Do("back"));
        Assert.Contains("#btnNext", Phone.Do("tap No"));
        Phone.Do("back");
        Assert.Contains("(app closed)", Phone.Do("tap Yes"));
    }

    [Fact]
    public void RotationKeepsPageDisclaimerFlagAndInput()
    {
        Home("type etKgs 2.5");
        string turned = Phone.Do("rotate");
        Assert.Contains("\"2.5\"", turned);
        Assert.Contains("== Neonatology Lite | Home", turned);
        // The counter is still unset, so the activity made again after rotation has not counted as
        // a launch.
        Assert.Equal("", ManagerPreference.GetString(Host.Top, "ReviewCounter", "", "Neonatology Lite"));
        // Called on Host directly: the activity is rebuilt from its saved state and its fragments
        // from fresh instances, and the weight must survive that.
        Host.Restore();
        Assert.Equal("2.5", Text(jalvera.droidapp.Resource.Id.weight));
        Phone.Do("option home");
        Phone.Do("row 5");
        Assert.Contains("| Recommended Podcasts", Phone.Do("rotate"));
        Phone.Do("back");
        // After a rotation on the Podcasts page, back still returns to a Home that kept the
        // weight.
        Assert.Equal("2.5", Text(jalvera.droidapp.Resource.Id.weight));
    }

    [Fact]
    public void WeightFieldsSwitchAndKeepTheirLimits()
    {
        // Input beyond the field's limits is cut back. 2.5555 keeps three decimals, 12 kg becomes
        // 1, 23 lb becomes 2 and 16 oz becomes 1.
        Assert.Contains("\"2.555\"", Home("type etKgs 2.5555"));
        Assert.Contains("\"1\"", Phone.Do("type etKgs 12"));
        string lbs = Phone.Do("tap Lbs");
        Assert.Contains("#etPounds", lbs);
        Assert.DoesNotContain("#etKgs", lbs);
        Assert.Contains("\"2\"", Phone.Do("type etPounds 23"));
        Assert.Contains("\"1\"", Phone.Do("type etOunces 16"));
        Assert.Contains("(disabled)", Phone.Do("tap Est"));
    }

    [Fact]
    public void GestationalAgeSetsTheEstimatedWeight()
    {
        Home("tap Est", "tap etGestationAge", "type pickerWeeks 40");
        string screen = Phone.Do("tap OK");
        Assert.Contains("\"40 Wks 0 Days\"", screen);
        // 40 weeks gives an estimated 3.48 kg, shown in the weight field, which stays disabled
        // while Est is on.
        Assert.Contains("\"3.48\" (disabled)", screen);
        Phone.Do("tap etGestationAge");
        Phone.Do("type pickerWeeks 28");
        // Cancel throws away the 28 weeks picked and keeps 40 Wks 0 Days.
        Assert.Contains("\"40 Wks 0 Days\"", Phone.Do("tap Cancel"));
    }

    [Fact]
    public void NextValidatesTheWeightThenShowsResults()
    {
        Assert.Contains("Please enter the weight", Home("tap Next"));
        Phone.Do("tap Cancel");
        Phone.Do("type etKgs 10");
        // 10 kg is accepted while typing but rejected by Next as over the maximum.
        Assert.Contains("Maximum weight exceeded", Phone.Do("tap Next"));
        Phone.Do("tap Cancel");
        Phone.Do("tap Est");
        // With Est on and no gestational age chosen, there is still no weight to check.
        Assert.Contains("Please enter the weight", Phone.Do("tap Next"));
    }

    [Fact]
    public void ResultsListDosesForTheWeightUnderClassHeaders()
    {
        string kgs = Home("type etKgs 2.5", "tap Next");
        Assert.Contains("== Weight: 2.5 Kgs", kgs);
        // The weight travels to the results activity as a string extra named WeightInKgs.
        Assert.Equal("2.5", Host.Top.Intent.GetStringExtra("WeightInKgs"));
        Assert.Contains("row 0  Resuscitation", kgs);
        // 25 micrograms in 0.25 mL for 2.5 kg, so the volume works out at 100 micrograms per mL.
        Assert.Contains("Adrenaline 1 in 10,000 | IV | 25 micrograms (0.25 mL)", kgs);
        Assert.Contains("row 4  Antibiotics", kgs);
        Assert.Contains("Gentamicin | IV | 12.5 mg (1.25 mL)", kgs);
        Phone.Do("back");
        Phone.Do("tap Lbs");
        Phone.Do("type etPounds 7");
        Phone.Do("type etOunces 8");
        // 7 lb 8 oz is 3.402 kg, the same figure the weight rule test expects.
        string lbs = Phone.Do("tap Next");
        Assert.Contains("== Weight: 7 Lbs 8 Ozs", lbs);
        Assert.Contains("Benzylpenicillin | IV | 85.1 mg", lbs);
    }

    [Fact]
    public void DoseRulesRoundToThreeFiguresGiveVolumeFromStrengthAndFilterAClass()
    {
        var library = new DrugLibrary { Classes = new[] { "Resuscitation", "Antibiotics" }.Select(name => new DrugClass
        {
            Name = name,
            Drugs = new[] { new Drug { Name = "Gentamicin", Route = "IV", Unit = "mg", DosePerKg = 5, Strength = 10 }, new Drug { Name = "Glucose", Unit = "mL", DosePerKg = 2.5 } }.ToList()
        }).ToList() };
        // The class filter ignores case: "antibiotics" picks the Antibiotics class, giving its
        // header and then its two drugs.
        var rows = DoseCalculator.Calculate(library, 0.733, "antibiotics").Rows;
        Assert.Equal(new[] { "Antibiotics", "Gentamicin", "Glucose" }, rows.Select(r => r.IsClassHeader ? r.ClassName : r.Drug));
        // 5 mg/kg × 0.733 kg = 3.665, which rounds to 3 figures as 3.67 mg. Dividing 3.665 by the
        // strength of 10 gives 0.3665, so 0.367 mL.
        Assert.Equal("3.67 mg (0.367 mL)", rows[1].Dose);
        Assert.Equal("5 mg/kg (0.5 mL/kg)", rows[1].Formula);
        // 2.5 × 0.733 = 1.8325, shown as 1.83 mL. Glucose has no strength, so no volume is added.
        Assert.Equal("1.83 mL", rows[2].Dose);
        // An empty filter keeps both classes: 2 × (1 header + 2 drugs) = 6 rows.
        Assert.Equal(6, DoseCalculator.Calculate(library, 1, "").Rows.Count);
    }

    [Fact]
    public void WeightRulesConvertPoundsAndEstimateFromAge()
    {
        // 7 lb + 8 oz = 3.175 + 0.227 kg, which is 3.402 kg. With the first flag true the same
        // input gives 0.
        Assert.Equal(3.402, HelperDrugsFormulaCalculator.CalcWeightInKgs(false, false, "", "7", "8"));
        Assert.Equal(0, HelperDrugsFormulaCalculator.CalcWeightInKgs(true, false, "", "7", "8"));
        Assert.Equal(0, WeightManager.CalculateWeight("NEONATAL", 0, "Unknown"));
        // 199 days is 28 × 7 + 3, so 28 Wks 3 Days. It maps to 1.19 kg, and 350 days to 3.75 kg.
        Assert.Equal(1.19, WeightManager.CalculateWeight("NEONATAL", 199, "Unknown"));
        Assert.Equal(3.75, WeightManager.CalculateWeight("NEONATAL", 350, "Unknown"));
        Assert.Equal("Est Weight: 1.19 Kgs - 28 Wks 3 Days", HelperDrugsFormulaCalculator.GetNeonatalTitle("iPad", false, false, true, 199, "1.19", "", ""));
        // The same title is joined by " - " for iPad and by a line break for iPhone.
        Assert.Equal("Est Weight: 1.19 Kgs\n28 Wks 3 Days", HelperDrugsFormulaCalculator.GetNeonatalTitle("iPhone", false, false, true, 199, "1.19", "", ""));
    }

    [Fact]
    public void HomeOptionsHelpResetAndSettings()
    {
        string help = Home("option Help");
        Assert.Contains("== Instructions", help);
        Assert.Contains("file:///android_asset/HTML/noinstructions.html", help);
        Phone.Do("back");
        Phone.Do("tap Lbs");
        Phone.Do("type etPounds 7");
        string reset = Phone.Do("option Reset");
        // Reset goes back to Kgs checked and clears the pounds just typed.
        Assert.Contains("#chkKgs \"Kgs\" [x]", reset);
        Assert.DoesNotContain("\"7\"", reset);
        string popup = Phone.Do("option Settings");
        Assert.Contains("\"Drug Library\"", popup);
        // The popup shows only visible menu items, so a hidden one such as All Actions gets no
        // button.
        Assert.DoesNotContain("All Actions", popup);
        Assert.Contains("Neonatology Lite | PDF Settings", Phone.Do("tap PDF Settings"));
    }

    [Fact]
    public void ListPagesShowTheirEntriesAndOpenOne()
    {
        Home();
        foreach (var (row, page, link) in new[] { (2, "Other Apps", "https://play.google.com/"), (3, "Contributors", "https://www.example.com/"), (4, "Social Media", "https://x.com/"), (5, "Recommended Podcasts", "https://www.rcpch.ac.uk/") })
        {
            Phone.Do("option home");
            Assert.Contains("| " + page, Phone.Do("row " + row));
            // Row 0 of each list page starts an intent with no component, which Host records as an
            // opened link instead of launching an activity.
            Assert.Contains("opened link: " + link, Phone.Do("row 0"));
        }
    }

    [Fact]
    public void PdfSettingDecidesHowSupportOpensAPdf()
    {
        Home("option home", "row 1");
        // By default Support opens the PDF in the app's WebView.
        Assert.Contains("WebView \"https://www.resus.org.uk", Phone.Do("row 0"));
        Phone.Do("back");
        Phone.Do("option home");
        Assert.Contains("row 0* InternalApp", Phone.Do("row 6"));
        Phone.Do("row 1");
        Phone.Do("option home");
        Phone.Do("row 1");
        // After row 1 is chosen in PDF Settings, the same entry opens as an outside link.
        Assert.Contains("opened link: https://www.resus.org.uk", Phone.Do("row 0"));
    }

    [Fact]
    public void DrugLibraryChoiceIsStoredAndReadByHome()
    {
        Home("option home", "row 7");
        Assert.Contains("row 1* Neonatology Lite", Phone.Do("row 1"));
        Phone.Do("tap btnHome");
        Phone.Do("tap Kgs");
        // The library chosen on the Drug Library page is stored, and Home shows it in selSettings.
        Assert.Equal("Neonatology Lite", Text(jalvera.droidapp.Resource.Id.selSettings));
    }
}
