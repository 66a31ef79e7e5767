/*
 * Builds option lists and derived values for a settings UI and reads or writes a few registry
 * entries. The Enumerate methods return ArrayLists of LabeledListItem, each pairing a display
 * label with a stored value, drawn from the language folder and supported ratios held by
 * PmcSettingsManager and from the system's screen saver files. Ratio and aspect strings become
 * invariant decimal text through GetRatioAsStringDecimal and DoubleToString. Registry access goes
 * through RegistryAccess, and the screen saver methods briefly repoint its shared RootKeyName.
 */
namespace BraviVia.PMC.PMCSettingsManager {
using System;
using System.IO;
using System.Collections;
using System.Resources;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;

public class ResourceManager {
    /// <summary>
    /// Four separator characters: slash, colon, backslash and x, so "16:9", "16/9" and "16x9" split
    /// alike.
    /// </summary>
    private static readonly string ratioDelimiters = "/:\\x";
    private static readonly string listdelimiters = ",";

    /// <summary>
    /// Finds files named after the table plus "_*.xml" in the configured language folder. For
    /// "strings_de.xml" with language="de" and no languageName attribute, the label is the display
    /// name of culture "de" and the value is "de". A file with bad XML, no language attribute or an
    /// unknown culture code is skipped.
    /// </summary>
    public static ArrayList EnumerateLanguages(string aStringTableName)
    {
        ArrayList names = new ArrayList();
        string[] stringTables = Directory.GetFiles(
            PmcSettingsManager.GetInstance().GetProperty("General.LanguagePath"),
            aStringTableName + "_*.xml");

        foreach (string aFile in stringTables) {
            try {
                XmlTextReader aTextReader = new XmlTextReader(aFile);
                // Stops the reader from resolving external DTDs or entities while loading.
                aTextReader.XmlResolver = null;
                XmlDocument aXmlDocument = new XmlDocument();
                aXmlDocument.Load(aTextReader);
                aTextReader.Close();

                XmlNode stringTable = aXmlDocument["stringtable"];
                string langcode = stringTable.Attributes["language"].Value;
                CultureInfo aCultureInfo = new CultureInfo(langcode);

                XmlAttribute languageNameAttr =
                    stringTable.Attributes["languageName"];
                string languageName = languageNameAttr != null ?
                    languageNameAttr.Value : aCultureInfo.DisplayName;

                names.Add(new LabeledListItem(languageName, langcode));

            }
            catch (Exception) {
                // ignore the items that are not readable
            }
        }

        return names;
    }

    /// <summary>
    /// The first item is "(none)" with an empty value; each .scr file in the system directory
    /// follows, valued by its full path.
    /// </summary>
    public static ArrayList EnumerateScreenSavers()
    {
        ArrayList names = new ArrayList();
        string[] screenSavers =
            Directory.GetFiles(Environment.SystemDirectory, "*.scr");
        names.Add(new LabeledListItem("(none)", ""));

        foreach (string fileName in screenSavers) {
            FileVersionInfo aFileVersionInfo =
                FileVersionInfo.GetVersionInfo(fileName);
            // A missing or blank file description falls back to the file name without extension.
            string aSaverName = (aFileVersionInfo.FileDescription ?? "").Trim();
            if (aSaverName.Length == 0) {
                aSaverName = Path.GetFileNameWithoutExtension(
                    aFileVersionInfo.FileName);
            }
            LabeledListItem item = new LabeledListItem(aSaverName, fileName);
            names.Add(item);
        }
        return names;
    }

    /// <summary>
    /// Splits the comma list from Video.Display.SupportedRatios; each item keeps the ratio text as
    /// its label and its decimal form as its value, so "16/10" gives ("16/10", "1.6").
    /// </summary>
    public static ArrayList EnumerateAspectRatios()
    {
        ArrayList names = new ArrayList();
        string displayRatios =
            PmcSettingsManager.GetInstance().GetProperty("Video.Display.SupportedRatios");
        string[] ratios = displayRatios.Split(listdelimiters.ToCharArray());

        foreach (string ratio in ratios) {
            LabeledListItem item = 
                new LabeledListItem(ratio, GetRatioAsStringDecimal(ratio));
            names.Add(item);
        }
        return names;
    }

    /// <summary>
    /// Returns "0" when fewer than two parts, an unparsable part or a zero height is found; parts
    /// after the second are ignored, so "4:3:2" uses 4 and 3. Math.Abs turns a negative result
    /// positive.
    /// </summary>
    private static string GetRatioAsStringDecimal(string aRatio)
    {
        string strDecimalAR = "0";
        string[] aRatios = aRatio.Split(ratioDelimiters.ToCharArray());
        double width = 0, height = 0;

        if (aRatios.Length < 2)
            return strDecimalAR;

        try {
            width = Double.Parse(aRatios[0], NumberFormatInfo.InvariantInfo);
            height = Double.Parse(aRatios[1], NumberFormatInfo.InvariantInfo);
        } catch {
            return strDecimalAR;
        }

        if (0 == height)
            return strDecimalAR;

        double ar = Math.Abs(width / height);
        strDecimalAR = DoubleToString(ar);
        return strDecimalAR;
    }


    /// <summary>
    /// Maps two-letter codes to full culture names with an ordinal, case-sensitive match: most gain
    /// a region, as "cs" becomes "cs-CZ", "zh" becomes "zh-CHS", and "no" is replaced by "nb-NO".
    /// Any other code, including one already full, comes back unchanged.
    /// </summary>
    public static string GetFullCultureString(string languageCode)
    {
        if (languageCode.Equals("en")) {
            return languageCode += "-US";
        }
        else if (languageCode.Equals("de")) {
            return languageCode += "-DE";
        }
        else if (languageCode.Equals("es")) {
            return languageCode += "-ES";
        }
        else if (languageCode.Equals("it")) {
            return languageCode += "-IT";
        }
        else if (languageCode.Equals("fr")) {
            return languageCode += "-FR";
        }
        else if (languageCode.Equals("ru")) {
            return languageCode += "-RU";
        }
        else if (languageCode.Equals("nl")) {
            return languageCode += "-NL";
        }
        else if (languageCode.Equals("pt")) {
            return languageCode += "-PT";
        }
        else if (languageCode.Equals("cs")) {
            return languageCode += "-CZ";
        }
        else if (languageCode.Equals("da")) {
            return languageCode += "-DK";
        }
        else if (languageCode.Equals("zh")) {
            return languageCode += "-CHS";
        }
        else if (languageCode.Equals("fi")) {
            return languageCode += "-FI";
        }
        else if (languageCode.Equals("el")) {
            return languageCode += "-GR";
        }
        else if (languageCode.Equals("hu")) {
            return languageCode += "-HU";
        }
        else if (languageCode.Equals("pl")) {
            return languageCode += "-PL";
        }
        else if (languageCode.Equals("no")) {
            return languageCode = "nb-NO";
        }
        else if (languageCode.Equals("ro")) {
            return languageCode += "-RO";
        }
        else if (languageCode.Equals("sv")) {
            return languageCode += "-SE";
        }
        else if (languageCode.Equals("ko")) {
            return languageCode += "-KR";
        }
        else if (languageCode.Equals("tr")) {
            return languageCode += "-TR";
        }

        return languageCode;
    }

    /// <summary>
    /// Reads Video.Display.AspectRatio as an invariant decimal and rewrites it through
    /// DoubleToString; a missing or unparsable value gives "1.333".
    /// </summary>
    public static string GetActualAspectRatioAsStringDecimal()
    {
        string strDecimalAR = "1.333";
        double ar = 0;
        string aspectRatio =
            PmcSettingsManager.GetInstance().GetProperty(
            "Video.Display.AspectRatio");

        try {
            ar = Double.Parse(aspectRatio, NumberFormatInfo.InvariantInfo);
        }
        catch {
            return strDecimalAR;
        }

        strDecimalAR = DoubleToString(ar);
        return strDecimalAR;
    }

    /// <summary>
    /// Reads SCRNSAVE.EXE under the current user by pointing the static RootKeyName at the desktop
    /// key and restoring it afterwards; the swap is visible process-wide meanwhile. A missing value
    /// or any failure gives "".
    /// </summary>
    public static string GetActiveScreenSaver()
    {
        string aScreenSaver = "";
        string aKey = RegistryAccess.RootKeyName;

        RegistryAccess.RootKeyName = screenSaverRootKey;
        try {
            aScreenSaver = RegistryAccess.GetKey(screenSaverKey);
        }
        catch {}
        RegistryAccess.RootKeyName = aKey;
        if (aScreenSaver != null)
            return aScreenSaver;
        else
            return "";
    }

    /// <summary>
    /// Uses the same root swap; SetKey does not create the desktop key if absent, and its result is
    /// discarded.
    /// </summary>
    public static void SetActiveScreenSaver(string aScreenSaver)
    {
        string aKey = RegistryAccess.RootKeyName;

        RegistryAccess.RootKeyName = screenSaverRootKey;
        try {
            RegistryAccess.SetKey(screenSaverKey, aScreenSaver);
        }
        catch {}
        RegistryAccess.RootKeyName = aKey;
    }

    /// <summary>
    /// Static readonly initializers run before any static method here, so these values are set by
    /// the time the methods above use them.
    /// </summary>
    private static readonly string versionKey = "Version";
    private static readonly string jobKey = "DORDALIN.JobList";

    private static readonly string screenSaverRootKey =
        "Control Panel\\Desktop";
    private static readonly string screenSaverKey = "SCRNSAVE.EXE";

    private static readonly string updateURL =
        "http://www.vendor.example/pmcsupport";

    /// <summary>
    /// Reads Version from the fixed base key in the local machine hive, giving "" when absent.
    /// </summary>
    public static string GetVersionString()
    {
        string versionString =
            RegistryAccess.GetLocalMachineBaseKey(versionKey);
        if (versionString != null)
            return versionString;
        else
            return "";
    }

    public static string GetDordaLinJobList()
    {
        string versionString =
            RegistryAccess.GetUserBaseKey(jobKey);
        if (versionString != null)
            return versionString;
        else
            return "";
    }

    /// <summary>
    /// Writes through SetKey under the current RootKeyName and returns false when that key is
    /// missing or the write fails.
    /// </summary>
    public static bool SetDordaLinJobList(string aJobList)
    {
        return RegistryAccess.SetUserBaseKey(jobKey, aJobList);
    }

    public static string GetUpdateURL()
    {
        return updateURL;
    }

    /// <summary>
    /// Invariant formatting keeps '.' as the decimal point under any culture, so 1.6 always becomes
    /// "1.6".
    /// </summary>
    private static string DoubleToString(double d)
    {
        return d.ToString(NumberFormatInfo.InvariantInfo);
    }
}
}
