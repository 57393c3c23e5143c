/*
 * Holds the game's settings in static fields with built-in defaults, and fills them from an XML
 * settings file when ReadSettingsFromFile is called. Only the root's MainGameSettings and
 * Filenames children are read. The Filenames section yields full paths under the user's Personal
 * folder, and one of those paths, the technologies file, is then loaded to take the base
 * technology name. Each Change method reloads the settings or technologies file, rewrites one
 * element and saves it, but leaves the static fields untouched, so ReadSettingsFromFile must run
 * again before the properties show the new value.
 */
using System;
using System.Linq;
using System.Globalization;
using System.Xml.Linq;

namespace Settings
{
    //==============================================
    /// <summary>
    /// Загрузка параметров из файла конфигурации игры
    /// </summary>
    public static class GameSettings
    {
        /// <summary>
        /// Both round limits stay 0 until ReadSettingsFromFile sets them from MainGameSettings.
        /// </summary>
        private static int _maxQScenarioRounds = 0;
        public static int MaxQScenarioRounds
        {
            get { return _maxQScenarioRounds; }
            set { _maxQScenarioRounds = value; }
        }

        private static int _maxQRounds = 0;
        public static int MaxQRounds
        {
            get { return _maxQRounds; }
            set { _maxQRounds = value; }
        }

        /// <summary>
        /// The default of 2 applies only if the properties are read before any settings file has
        /// been loaded.
        /// </summary>
        private static int _startRoundNumber = 2;
        public static int StartRoundNumber
        {
            get { return _startRoundNumber; }
            set { _startRoundNumber = value; }
        }

        /// <summary>
        /// After loading, each filename field holds a full path: Personal folder +
        /// "\InnovativeTechnologies\" + the name from the file, e.g. "answers.xml" becomes
        /// "...\Documents\InnovativeTechnologies\answers.xml".
        /// </summary>
        private static string _filenameUserAnswers = "";
        public static string FilenameUserAnswers
        {
            get { return _filenameUserAnswers; }
            set { _filenameUserAnswers = value; }
        }

        private static string _filenameUserReports = "";
        public static string FilenameUserReports
        {
            get { return _filenameUserReports; }
            set { _filenameUserReports = value; }
        }

        private static string _filenameRoundReady = "";
        public static string FilenameRoundReady
        {
            get { return _filenameRoundReady; }
            set { _filenameRoundReady = value; }
        }

        private static string _filenameTechnologies = "";
        public static string FilenameTechnologies
        {
            get { return _filenameTechnologies; }
            set { _filenameTechnologies = value; }
        }

        /// <summary>
        /// Unlike the filename fields, this is used exactly as written in the file when it is
        /// non-empty, and it has no trailing separator when the default is built.
        /// </summary>
        private static string _rptDataDirPath = "";
        public static string RptDataDirPath
        {
            get { return _rptDataDirPath; }
            set { _rptDataDirPath = value; }
        }

        private static int _randomSequenceSeed = 5;
        public static int RandomSequenceSeed
        {
            get { return _randomSequenceSeed; }
            set { _randomSequenceSeed = value; }
        }

        /// <summary>
        /// The mode is kept as the raw element text, with no check against a fixed set of values.
        /// </summary>
        private static string _decisionMakingMode = "Random";
        public static string DecisionMakingMode
        {
            get { return _decisionMakingMode; }
            set { _decisionMakingMode = value; }
        }

        /// <summary>
        /// This default is replaced by the Name of the first entry in the technologies file at the
        /// end of ReadSettingsFromFile.
        /// </summary>
        private static string _baseTechnologyName = "BaseTechnology";
        public static string BaseTechnologyName
        {
            get { return _baseTechnologyName; }
            set { _baseTechnologyName = value; }
        }

        private static double _baseTechnologyCost = 200.0;
        public static double BaseTechnologyCost
        {
            get { return _baseTechnologyCost; }
            set { _baseTechnologyCost = value; }
        }

        private static double _creditAnnualPercent = 0.15;
        public static double CreditAnnualPercent
        {
            get { return _creditAnnualPercent; }
            set { _creditAnnualPercent = value; }
        }

        private static double _disruptionThreshold = 0.3;
        public static double DisruptionThreshold
        {
            get { return _disruptionThreshold; }
            set { _disruptionThreshold = value; }
        }

        /// <summary>
        /// Sections are handled in document order, so a repeated section overwrites values from an
        /// earlier one. A missing child element makes Element return null and the following .Value
        /// throws.
        /// </summary>
        public static void ReadSettingsFromFile(string filenameGameSettings)
        {
            XDocument xdoc = XDocument.Load(filenameGameSettings);
            
            foreach (XElement xel in xdoc.Root.Elements())
            {
                if (xel.Name == "MainGameSettings")
                {
                    // Integers are parsed with the current culture, while the doubles below use
                    // InvariantCulture, so "0.15" parses the same under a comma-decimal locale.
                    _maxQRounds = Convert.ToInt32(xel.Element("MaxQRounds").Value);
                    _maxQScenarioRounds = Convert.ToInt32(xel.Element("MaxQScenarioRounds").Value);
                    _startRoundNumber = Convert.ToInt32(xel.Element("StartRoundNumber").Value);
                    _randomSequenceSeed = Convert.ToInt32(xel.Element("RandomSequenceSeed").Value);
                    _decisionMakingMode = xel.Element("DecisionMakingMode").Value;
                    _baseTechnologyCost = Convert.ToDouble(xel.Element("BaseTechnologyCost").Value, CultureInfo.InvariantCulture);
                    _creditAnnualPercent = Convert.ToDouble(xel.Element("CreditAnnualPercent").Value, CultureInfo.InvariantCulture);
                    _disruptionThreshold = Convert.ToDouble(xel.Element("DisruptionThreshold").Value, CultureInfo.InvariantCulture);
                }
                else if (xel.Name == "Filenames")
                {
                    // The separator is a literal backslash, so these paths assume Windows-style
                    // separators.
                    _filenameUserAnswers = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\InnovativeTechnologies\\" + xel.Element("FilenameAnswers").Value;
                    _filenameUserReports = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\InnovativeTechnologies\\" + xel.Element("FilenameReports").Value;
                    _filenameRoundReady = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\InnovativeTechnologies\\" + xel.Element("FilenameRoundReady").Value;
                    _filenameTechnologies = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\InnovativeTechnologies\\" + xel.Element("FilenameTechnologies").Value;
                    // An empty RptDataDirPath element selects the default folder, and
                    // ChangeRptDataDirPath can write an empty string to bring that default back.
                    if (xel.Element("RptDataDirPath").Value != "")
                    {
                        _rptDataDirPath = xel.Element("RptDataDirPath").Value;
                    }
                    else
                    {
                        _rptDataDirPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\InnovativeTechnologies";
                    }
                }
            }

            // Загрузка наименования базовой технологии из файла описания технологий/инноваций
            XDocument xdocTechnologies = XDocument.Load(_filenameTechnologies);
            // The technologies path comes from the Filenames section, so this load depends on that
            // section having been read above. The base technology is taken to be the first child
            // of the technologies root.
            _baseTechnologyName = xdocTechnologies.Root.Elements().First().Element("Name").Value;            
        }

        /// <summary>
        /// Loads the file, edits the first MainGameSettings section and saves. If there is no such
        /// section, the file is saved unchanged. The in-memory seed is not updated.
        /// </summary>
        public static void ChangeRandomSequenceSeed(string filenameGameSettings, int rndSequenceSeed)
        {
            XDocument xdoc = XDocument.Load(filenameGameSettings);

            foreach (XElement xel in xdoc.Root.Elements())
            {
                if (xel.Name == "MainGameSettings")
                {
                    xel.Element("RandomSequenceSeed").Value = rndSequenceSeed.ToString();
                    // The break limits the edit to the first matching section. A later duplicate
                    // stays as it is, yet on reading it would override this one.
                    break;
                }
            }
            xdoc.Save(filenameGameSettings);
        }

        public static void ChangeDecisionMakingMode(string filenameGameSettings, string decisionMakingMode)
        {
            XDocument xdoc = XDocument.Load(filenameGameSettings);

            foreach (XElement xel in xdoc.Root.Elements())
            {
                if (xel.Name == "MainGameSettings")
                {
                    xel.Element("DecisionMakingMode").Value = decisionMakingMode;
                    break;
                }
            }
            xdoc.Save(filenameGameSettings);
        }

        public static void ChangeBaseTechnologyName(string filenameTechnologies, string baseTechnologyName)
        {
            XDocument xdoc = XDocument.Load(filenameTechnologies);
            xdoc.Root.Elements().First().Element("Name").Value = baseTechnologyName;
            xdoc.Save(filenameTechnologies);
        }

        public static void ChangeBaseTechnologyCost(string filenameGameSettings, double baseTechnologyCost)
        {
            XDocument xdoc = XDocument.Load(filenameGameSettings);

            foreach (XElement xel in xdoc.Root.Elements())
            {
                if (xel.Name == "MainGameSettings")
                {
                    // Written with InvariantCulture so that ReadSettingsFromFile parses it back to
                    // the same value.
                    xel.Element("BaseTechnologyCost").Value = baseTechnologyCost.ToString(CultureInfo.InvariantCulture);
                    break;
                }
            }
            xdoc.Save(filenameGameSettings);
        }

        public static void ChangeCreditAnnualPercent(string filenameGameSettings, double creditAnnualPercent)
        {
            XDocument xdoc = XDocument.Load(filenameGameSettings);
            foreach (XElement xel in xdoc.Root.Elements())
            {
                if (xel.Name == "MainGameSettings")
                {
                    xel.Element("CreditAnnualPercent").Value = creditAnnualPercent.ToString().Replace(Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), '.');
                    break;
                }
            }
            xdoc.Save(filenameGameSettings);
        }

        public static void ChangeDisruptionThreshold(string filenameGameSettings, double disruptionThreshold)
        {
            XDocument xdoc = XDocument.Load(filenameGameSettings);

            foreach (XElement xel in xdoc.Root.Elements())
            {
                if (xel.Name == "MainGameSettings")
                {
                    xel.Element("DisruptionThreshold").Value = disruptionThreshold.ToString(CultureInfo.InvariantCulture);
                    break;
                }
            }
            xdoc.Save(filenameGameSettings);
        }

        public static void ChangeRptDataDirPath(string filenameGameSettings, string rptDataDirPath)
        {
            XDocument xdoc = XDocument.Load(filenameGameSettings);

            foreach (XElement xel in xdoc.Root.Elements())
            {
                if (xel.Name == "Filenames")
                {
                    // The value is stored verbatim. A non-empty path is later used as-is, with no
                    // Personal-folder prefix.
                    xel.Element("RptDataDirPath").Value = rptDataDirPath;
                    break;
                }
            }
            xdoc.Save(filenameGameSettings);
        }
    }

    //============================================
    /// <summary>
    /// Режим игры корпоративная или против "Робота"
    /// </summary>
    public enum GamePlayingMode
    {
        Corporate,
        InstructorVsRobots
    }
}
