/*
 * Keeps the game's shared static state and moves it between memory and XML files. The static
 * constructor finds the settings and users files beside the program, copies the technologies file
 * into the user's documents folder if it is absent, loads settings and technologies, and sets the
 * first active user, the start round and a stopped state. ProcessDataAtRound reloads the results,
 * and when every active user has a Player answer for the next round it appends that round, runs
 * GameModel.RunModel with the payment history and saves the results. Each save rewrites the
 * answers, results or payment history file whole, with doubles in invariant round-trip form, while
 * CSV reports use the current culture.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Xml.Linq;
using GameModelLib;
using Settings;

namespace InnovativeTechnologies
{
    /// <summary>
    /// Способ выбора роботом новой технологии
    /// </summary>
    public enum TechnologySelectionMode
    {
        RandomTechnology
    }

    /// <summary>
    /// Управление игрой: файлы игры (настройки, пользователи, технологии, ответы игроков,
    /// результаты раундов, история платежей), текущий раунд и состояние игры, ресурсы программы.
    /// </summary>
    public class AppCtrl
    {
        #region Class fields
        // Ресурсы программы (Properties/Resources.resx)
        private static ResourceManager _res = new ResourceManager("InnovativeTechnologies.Properties.Resources", Assembly.GetExecutingAssembly());

        /// <summary>
        /// GameState holds one of these three strings: ResetGame sets Start, a completed round in
        /// ProcessDataAtRound sets Continue, and the static constructor and StopGame set Stop.
        /// </summary>
        private const string GameStateStart = "StartGame";
        private const string GameStateContinue = "ContinueGame";
        private const string GameStateStop = "StopGame";
        /// <summary>
        /// A bare file name; PaymentHistoryFilePath places it in the folder of the results file.
        /// </summary>
        private const string PaymentHistoryFilename = "PaymentHistory.xml";

        /// <summary>
        /// Chosen in the instance constructor from the settings' decision mode, and replaceable
        /// afterwards through DecisionMaker.
        /// </summary>
        private AbstractDecisionMaker _decisionMaker;
        #endregion //Class fields

        #region Class properties
        public static string ProgramName
        {
            get { return "Innovative Technologies"; }
        }

        // Файлы настроек и пользователей лежат рядом с программой
        public static string SettingsFilePath { get; private set; }
        public static string UsersFilePath { get; private set; }

        /// <summary>
        /// Set once in the static constructor to the first name that
        /// GameModel.GetCompoundActiveUsernames returns for the users file; an empty list makes the
        /// [0] index throw during type initialization.
        /// </summary>
        public static string CurrentLoggedInUserName { get; private set; }
        /// <summary>
        /// The round that awaits answers: after ProcessDataAtRound it is one past the last round in
        /// the results file, so saved rounds 1 to 3 give 4.
        /// </summary>
        public static int CurrentRoundNumber { get; private set; }
        public static string GameState { get; private set; }
        /// <summary>
        /// Results of computed rounds, sorted by number. ResetGame and ProcessDataAtRound replace
        /// it rather than merge into it, and GetPlayerAvailableTechnologies reads it to see which
        /// technologies a player has already used.
        /// </summary>
        public static List<RoundStats> GameData { get; private set; }
        /// <summary>
        /// Catalogue in file order. LoadGameData, the availability checks and
        /// CreateEmptyPaymentHistory all need it loaded first.
        /// </summary>
        public static Technology[] TechnologiesData { get; private set; }
        /// <summary>
        /// Reseeded with GameSettings.RandomSequenceSeed on every LoadSettings call, so creating an
        /// AppCtrl restarts the same random sequence.
        /// </summary>
        public static Random RndGen { get; private set; }

        /// <summary>
        /// Новые технологии, появившиеся к текущему раунду (без базовой), которые игрок-человек еще не использовал
        /// </summary>
        public static List<Technology> ActiveUserAvailableTechnologies
        {
            // Follows CurrentRoundNumber and GameData, so reading it after ProcessDataAtRound
            // gives the list for the round now open.
            get { return GetPlayerAvailableTechnologies(CurrentLoggedInUserName); }
        }

        public AbstractDecisionMaker DecisionMaker
        {
            get { return _decisionMaker; }
            set { _decisionMaker = value; }
        }

        // История платежей - рядом с файлом результатов
        public static string PaymentHistoryFilePath
        {
            // The file sits in the folder of the results file: for results in folder D the path is
            // D, the separator, then PaymentHistory.xml.
            get { return Path.GetDirectoryName(GameSettings.FilenameUserReports) + Path.DirectorySeparatorChar + PaymentHistoryFilename; }
        }
        #endregion //Class properties

        #region Constructors
        /// <summary>
        /// The steps run in dependency order. The settings path must be set before
        /// CopyMissingDataFiles reads the settings XML, the technologies file must be in place
        /// before LoadSettings parses it, and settings must be loaded before the user list and
        /// start round are read. The runtime runs this before the first use of any AppCtrl member,
        /// ResString included.
        /// </summary>
        static AppCtrl()
        {
            // CodeBase, а не Location: папка самой программы, а не ее теневой копии
            string programDir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            SettingsFilePath = Path.Combine(programDir, "GameSettings.xml");
            UsersFilePath = Path.Combine(programDir, "Users.xml");

            CopyMissingDataFiles(programDir);
            LoadSettings();
            CurrentLoggedInUserName = GameModel.GetCompoundActiveUsernames(UsersFilePath)[0];
            CurrentRoundNumber = GameSettings.StartRoundNumber;
            GameState = GameStateStop;
            GameData = new List<RoundStats>();
        }

        /// <summary>
        /// Rereads the settings file, which reloads the technologies and reseeds RndGen.
        /// ManualDecisionMaker is picked only when the mode equals "Manual" exactly, by an ordinal,
        /// case-sensitive comparison; any other value gives RandomDecisionMaker.
        /// </summary>
        public AppCtrl()
        {
            LoadSettings();
            if (GameSettings.DecisionMakingMode == "Manual")
                _decisionMaker = new ManualDecisionMaker();
            else
                _decisionMaker = new RandomDecisionMaker(150, 400, 750, 5000, 0.01, 0.15);
        }
        #endregion //Constructors

        #region Resources
        public static string ResString(string resId)
        {
            // ResourceManager.GetString returns null for an unknown id instead of throwing, and
            // uses the entry for the current UI culture.
            return _res.GetString(resId);
        }

        public static Image ResImg(string resId)
        {
            // An unknown id yields null; a resource that is not an Image makes the cast throw
            // InvalidCastException.
            return (Image)_res.GetObject(resId);
        }
        #endregion //Resources

        #region Game
        /// <summary>
        /// Новая игра: ответы, результаты и история платежей начинаются заново с раунда 1
        /// (начальное состояние игроков, базовая технология)
        /// </summary>
        public static void ResetGame()
        {
            // Overwrites the answers, results and payment history files, so any saved game is lost
            // and the results hold only round 1.
            CreateNewGameFiles();
            GameData = LoadGameData(GameSettings.FilenameUserReports);
            // Takes the configured start round instead of deriving it from the files as
            // ProcessDataAtRound does.
            CurrentRoundNumber = GameSettings.StartRoundNumber;
            GameState = GameStateStart;
        }

        /// <summary>
        /// Если все игроки ответили в текущем раунде - расчет раунда по модели, иначе - загрузка игры
        /// </summary>
        public static void ProcessDataAtRound()
        {
            // On a first run, or after the results file is deleted, all three files are seeded
            // with round 1 so that Last() below has a round to read. A results file that exists
            // but holds no Round elements still makes Last() throw.
            if (!File.Exists(GameSettings.FilenameUserReports))
            {
                CreateNewGameFiles();
            }
            List<RoundStats> lstGameData = LoadGameData(GameSettings.FilenameUserReports);
            CurrentRoundNumber = lstGameData.Last().RoundNumber + 1;

            List<string> users = GameModel.GetCompoundActiveUsernames(UsersFilePath);
            RoundStats answersAtRound = LoadGameData(GameSettings.FilenameUserAnswers)
                .FirstOrDefault(round => round.RoundNumber == CurrentRoundNumber);
            // The round is complete only if every active user has an answer of Type "Player" in
            // it. Other types and extra names do not count, and an absent round is incomplete.
            // Example: with users A and B and only A's Player answer in round 4, round 4 stays
            // pending and GameState is unchanged.
            bool isRoundComplete = answersAtRound != null
                && users.All(user => answersAtRound.PlayerAnswers.Any(ans => ans.PlayerName == user && ans.Type == "Player"));

            if (isRoundComplete)
            {
                // ответы в порядке пользователей: первый - игрок-человек
                List<PlayerAnswer> answers = answersAtRound.PlayerAnswers.OrderBy(ans => users.IndexOf(ans.PlayerName)).ToList();
                lstGameData.Add(new RoundStats(CurrentRoundNumber, answers));
                // Every answer of the round goes into the model, not only the Player ones,
                // together with the payment history read fresh from disk. The returned list
                // replaces lstGameData and is written back in full.
                lstGameData = GameModel.RunModel(LoadPlayerPaymentHistory(PaymentHistoryFilePath), lstGameData);
                SaveRounds(GameSettings.FilenameUserReports, lstGameData);

                // Moves past the round just computed, so the previous round is now this one.
                CurrentRoundNumber++;
                GameState = GameStateContinue;
            }
            // Runs in both branches, so an incomplete round still refreshes GameData from disk.
            GameData = lstGameData;
        }

        public static void StopGame()
        {
            GameState = GameStateStop;
        }

        /// <summary>
        /// Сохранить ответ игрока в раунде (заменяет прежний ответ этого игрока)
        /// </summary>
        public static void SavePlayersAnswersAtRound(string filenameAnswers, int roundNumber, PlayerAnswer answer)
        {
            // Reads, changes and rewrites the whole file. A missing file starts from an empty
            // list, and a new round is appended at the end; LoadGameData sorts by number on
            // reading, so file order does not matter.
            List<RoundStats> lstAnswers = LoadGameData(filenameAnswers);
            RoundStats round = lstAnswers.FirstOrDefault(rnd => rnd.RoundNumber == roundNumber);
            if (round == null)
            {
                round = new RoundStats() { RoundNumber = roundNumber };
                lstAnswers.Add(round);
            }
            // Replacement matches on name and Type together, so one player can keep one answer per
            // Type in a round.
            round.PlayerAnswers.RemoveAll(ans => ans.PlayerName == answer.PlayerName && ans.Type == answer.Type);
            round.PlayerAnswers.Add(answer);
            SaveRounds(filenameAnswers, lstAnswers);
        }

        /// <summary>
        /// A missing file gives an empty list. Answers keep their file order inside a round, and
        /// rounds come back sorted by Number. Missing string attributes read as null, a missing
        /// metric Value parses as 0, and a missing Number attribute makes the int cast throw.
        /// </summary>
        public static List<RoundStats> LoadGameData(string filename)
        {
            List<RoundStats> result = new List<RoundStats>();
            if (!File.Exists(filename))
                return result;

            XDocument xdoc = XDocument.Load(filename);
            foreach (XElement xround in xdoc.Root.Elements("Round"))
            {
                RoundStats round = new RoundStats() { RoundNumber = (int)xround.Attribute("Number") };
                foreach (XElement xans in xround.Elements("PlayerAnswer"))
                {
                    PlayerAnswer answer = new PlayerAnswer((string)xans.Attribute("PlayerName"), (string)xans.Attribute("ProductName"),
                        new List<Metric>(), (string)xans.Attribute("Type"), (string)xans.Attribute("Predicate"));
                    string techName = (string)xans.Attribute("Technology");
                    Technology tech = GetTechnologyByName(techName);
                    // A known name gets a clone of the catalogue entry; an unknown name gets a
                    // bare Technology that carries only the name.
                    answer.PlayerTechnology = (tech != null) ? tech.Clone() : new Technology() { Name = techName };
                    foreach (XElement xmetric in xans.Elements("Metric"))
                    {
                        answer.Metrics.Add(new Metric((string)xmetric.Attribute("Name"), ParseDouble((string)xmetric.Attribute("Value"))));
                    }
                    round.PlayerAnswers.Add(answer);
                }
                result.Add(round);
            }
            return result.OrderBy(round => round.RoundNumber).ToList();
        }
        #endregion //Game

        #region Technologies
        public static Technology GetTechnologyByName(string technologyName)
        {
            // Exact, case-sensitive match; returns null when nothing matches.
            return TechnologiesData.FirstOrDefault(tech => tech.Name == technologyName);
        }

        /// <summary>
        /// Технология, появившаяся позже других
        /// </summary>
        public static Technology GetNewestTechnology(List<Technology> technologies)
        {
            // The strict > keeps the earliest entry on ties: start moments 3, 5 and 5 return the
            // one at index 1. An empty list throws ArgumentOutOfRangeException.
            Technology result = technologies[0];
            for (int i = 1; i < technologies.Count; i++)
            {
                if (technologies[i].StartTimeMoment > result.StartTimeMoment)
                    result = technologies[i];
            }
            return result;
        }

        /// <summary>
        /// Новые технологии, появившиеся к текущему раунду (без базовой), которые игрок еще не использовал
        /// </summary>
        private static List<Technology> GetPlayerAvailableTechnologies(string playerName)
        {
            // Each technology passes three filters: it is not the base one, it started at or
            // before CurrentRoundNumber, and no answer of this player in GameData uses it.
            // Example: a technology starting at 4 is offered from round 4 on and drops out once a
            // computed round records the player using it. An answer that is saved but not yet
            // processed does not hide it.
            return TechnologiesData.Where(tech => tech.Name != GameSettings.BaseTechnologyName
                                                  && tech.StartTimeMoment <= CurrentRoundNumber
                                                  && !GameData.Any(round => round.PlayerAnswers.Any(ans => ans.PlayerName == playerName
                                                                                                 && ans.PlayerTechnology.Name == tech.Name))).ToList();
        }

        /// <summary>
        /// Выбор роботом новой технологии из доступных ему в текущем раунде
        /// </summary>
        public static Technology GetNewestPlayerTechnology(string playerName, double rndNumber, TechnologySelectionMode mode)
        {
            List<Technology> technologies = GetPlayerAvailableTechnologies(playerName);
            // When nothing new is left, it falls back to the base technology, which is null if
            // that name is not in the catalogue.
            if (technologies.Count == 0)
                return GetTechnologyByName(GameSettings.BaseTechnologyName);

            // rndNumber goes to GameModel to pick an index; a negative result selects the last
            // available technology.
            int index = GameModel.GetRandomSampleElementIndex(technologies.ToArray(), rndNumber);
            if (index < 0)
                index = technologies.Count - 1;
            return technologies[index];
        }
        #endregion //Technologies

        #region Payment history
        /// <summary>
        /// Записать план платежей по кредиту в историю игрока по технологии (с раунда начала кредита)
        /// </summary>
        public static void UpdateTechnologyPaymentHistory(PlayerPaymentHistory paymentHistory, TechnologyPaymentPlan plan)
        {
            // First throws InvalidOperationException if the player or the technology has no entry,
            // so the history must already contain both, as CreateEmptyPaymentHistory builds them.
            TechnologyPaymentHistoryItem item = paymentHistory.PaymentHistoryItems
                .First(player => player.PlayerName == plan.PlayerName)
                .TechnologyHistoryItems.First(tech => tech.TechnologyName == plan.TechnologyName);

            // A plan start of 0 or less means the current round.
            int startRound = (plan.RoundNumberStartUse > 0) ? plan.RoundNumberStartUse : CurrentRoundNumber;
            // Copies from the start round's zero-based slot up to the end of the shorter array and
            // leaves earlier rounds untouched. Example: start round 3 with arrays of length 10
            // copies slots 2 to 9, which are rounds 3 to 10. The arrays change in place and
            // nothing is written to disk here.
            for (int k = startRound - 1; k < item.MonthPaymentNatural.Length && k < plan.MonthPaymentNatural.Length; k++)
            {
                item.MonthPaymentNatural[k] = plan.MonthPaymentNatural[k];
                item.RDPaymentNatural[k] = plan.RDPaymentNatural[k];
                item.PercentPaymentNatural[k] = plan.PercentPaymentNatural[k];
            }
            // The scalar credit fields are overwritten whole, so the latest plan wins.
            item.RoundNumberStartUse = startRound;
            item.CreditSize = plan.CreditSize;
            item.SingleMonthPayment = plan.SingleMonthPayment;
            item.MarketShare = plan.MarketShare;
            item.CreditDuration = plan.CreditDuration;
            item.UnitEconomyPercent = plan.UnitEconomyPercent;
        }

        /// <summary>
        /// Overwrites the file: one Player element per history entry, one Technology element per
        /// item, and one Payment element per array slot.
        /// </summary>
        public static void SavePlayerPaymentHistory(string filename, PlayerPaymentHistory paymentHistory)
        {
            XElement root = new XElement("PaymentHistory");
            foreach (PlayerPaymentHistoryItem player in paymentHistory.PaymentHistoryItems)
            {
                XElement xplayer = new XElement("Player", new XAttribute("Name", player.PlayerName));
                foreach (TechnologyPaymentHistoryItem tech in player.TechnologyHistoryItems)
                {
                    XElement xtech = new XElement("Technology",
                        new XAttribute("Name", tech.TechnologyName),
                        new XAttribute("RoundNumberStartUse", tech.RoundNumberStartUse),
                        new XAttribute("CreditSize", FormatDouble(tech.CreditSize)),
                        new XAttribute("SingleMonthPayment", FormatDouble(tech.SingleMonthPayment)),
                        new XAttribute("MarketShare", FormatDouble(tech.MarketShare)),
                        new XAttribute("CreditDuration", tech.CreditDuration),
                        new XAttribute("UnitEconomyPercent", FormatDouble(tech.UnitEconomyPercent)));
                    for (int k = 0; k < tech.MonthPaymentNatural.Length; k++)
                    {
                        // LoadPlayerPaymentHistory ignores this 1-based Round attribute and
                        // rebuilds the arrays from element order.
                        xtech.Add(new XElement("Payment",
                            new XAttribute("Round", k + 1),
                            new XAttribute("MonthPayment", FormatDouble(tech.MonthPaymentNatural[k])),
                            new XAttribute("RDPayment", FormatDouble(tech.RDPaymentNatural[k])),
                            new XAttribute("PercentPayment", FormatDouble(tech.PercentPaymentNatural[k]))));
                    }
                    xplayer.Add(xtech);
                }
                root.Add(xplayer);
            }
            SaveXml(filename, root);
        }

        /// <summary>
        /// История платежей: каждый игрок x каждая технология (в порядке TechnologiesData), платежи по раундам
        /// </summary>
        public static PlayerPaymentHistory LoadPlayerPaymentHistory(string filename)
        {
            // A missing file gives a zeroed history built from the current users and catalogue,
            // and that history is not saved.
            if (!File.Exists(filename))
                return CreateEmptyPaymentHistory();

            XDocument xdoc = XDocument.Load(filename);
            List<PlayerPaymentHistoryItem> players = new List<PlayerPaymentHistoryItem>();
            foreach (XElement xplayer in xdoc.Root.Elements("Player"))
            {
                List<TechnologyPaymentHistoryItem> techs = new List<TechnologyPaymentHistoryItem>();
                foreach (XElement xtech in xplayer.Elements("Technology"))
                {
                    // All three arrays come from this one list, so they always have equal length:
                    // one slot per Payment element, in document order.
                    List<XElement> payments = xtech.Elements("Payment").ToList();
                    techs.Add(new TechnologyPaymentHistoryItem()
                    {
                        TechnologyName = (string)xtech.Attribute("Name"),
                        RoundNumberStartUse = (int)xtech.Attribute("RoundNumberStartUse"),
                        CreditSize = ParseDouble((string)xtech.Attribute("CreditSize")),
                        SingleMonthPayment = ParseDouble((string)xtech.Attribute("SingleMonthPayment")),
                        MarketShare = ParseDouble((string)xtech.Attribute("MarketShare")),
                        CreditDuration = (int)xtech.Attribute("CreditDuration"),
                        UnitEconomyPercent = ParseDouble((string)xtech.Attribute("UnitEconomyPercent")),
                        MonthPaymentNatural = payments.Select(pay => ParseDouble((string)pay.Attribute("MonthPayment"))).ToArray(),
                        RDPaymentNatural = payments.Select(pay => ParseDouble((string)pay.Attribute("RDPayment"))).ToArray(),
                        PercentPaymentNatural = payments.Select(pay => ParseDouble((string)pay.Attribute("PercentPayment"))).ToArray()
                    });
                }
                players.Add(new PlayerPaymentHistoryItem((string)xplayer.Attribute("Name"), techs.ToArray()));
            }
            return new PlayerPaymentHistory(players.ToArray());
        }
        #endregion //Payment history

        #region Reports
        public static void SaveTotalRptAllRounds(string filenameRpt, List<RoundStats> lstGameData)
        {
            SaveTotalRpt(filenameRpt, lstGameData);
        }

        /// <summary>
        /// Keeps one round number; an unknown number produces a file with only the three fixed
        /// header columns.
        /// </summary>
        public static void SaveTotalRptSingleRound(string filenameRpt, int roundNumber, List<RoundStats> lstGameData)
        {
            SaveTotalRpt(filenameRpt, lstGameData.Where(round => round.RoundNumber == roundNumber).ToList());
        }

        // CSV: строка на игрока и раунд - раунд, игрок, технология, метрики
        private static void SaveTotalRpt(string filenameRpt, List<RoundStats> lstRounds)
        {
            // The delimiter follows the current culture's list separator, for example a comma
            // under en-US and a semicolon under many European cultures, and the numbers use
            // current-culture formatting as well.
            string strCSVDelimiter = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            List<PlayerAnswer> lstPlayerAnswers = lstRounds.SelectMany(round => round.PlayerAnswers.Where(ans => ans.Type == "Player")).ToList();
            // The columns are the union of metric names across all Player answers, in first-seen
            // order; an answer that lacks a metric gets an empty cell.
            string[] arrMetricNames = lstPlayerAnswers.SelectMany(ans => ans.Metrics.Select(metric => metric.MetricName)).Distinct().ToArray();

            // Any existing file is overwritten.
            using (StreamWriter sw = new StreamWriter(filenameRpt, false, Encoding.UTF8))
            {
                List<string> header = new List<string> { ResString("rptColHdrRound"), ResString("rptColHdrPlayer"), ResString("rptColHdrTechnology") };
                header.AddRange(arrMetricNames);
                sw.WriteLine(string.Join(strCSVDelimiter, header));

                foreach (RoundStats round in lstRounds)
                {
                    foreach (PlayerAnswer answer in round.PlayerAnswers.Where(ans => ans.Type == "Player"))
                    {
                        List<string> row = new List<string> { round.RoundNumber.ToString(), answer.PlayerName, answer.PlayerTechnology.Name };
                        foreach (string metricName in arrMetricNames)
                        {
                            Metric metric = answer.Metrics.FirstOrDefault(m => m.MetricName == metricName);
                            row.Add(metric != null ? metric.MetricValue.ToString() : "");
                        }
                        sw.WriteLine(string.Join(strCSVDelimiter, row));
                    }
                }
            }
        }
        #endregion //Reports

        #region Helpers
        /// <summary>
        /// Order matters: the settings supply the technologies file name and the seed.
        /// </summary>
        private static void LoadSettings()
        {
            GameSettings.ReadSettingsFromFile(SettingsFilePath);
            TechnologiesData = LoadTechnologies(GameSettings.FilenameTechnologies);
            RndGen = new Random(GameSettings.RandomSequenceSeed);
        }

        // Файл технологий живет в личной папке пользователя (как его строит GameSettings); при отсутствии - копия поставляемого
        private static void CopyMissingDataFiles(string programDir)
        {
            // Reads the settings XML directly because GameSettings is not loaded yet when the
            // static constructor calls this.
            string filenameTechnologies = XDocument.Load(SettingsFilePath).Root.Element("Filenames").Element("FilenameTechnologies").Value;
            string dataDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\InnovativeTechnologies";
            string target = dataDir + "\\" + filenameTechnologies;
            // An existing copy is never replaced, so later runs keep using the copy already there.
            if (!File.Exists(target))
            {
                Directory.CreateDirectory(dataDir);
                File.Copy(Path.Combine(programDir, filenameTechnologies), target);
            }
        }

        /// <summary>
        /// Keeps file order. Doubles are parsed in invariant culture, and StartTimeMoment with
        /// Convert.ToInt32.
        /// </summary>
        private static Technology[] LoadTechnologies(string filename)
        {
            XDocument xdoc = XDocument.Load(filename);
            return xdoc.Root.Elements("Technology").Select(xtech => new Technology()
            {
                Name = xtech.Element("Name").Value,
                DecreaseCoefficient = ParseDouble(xtech.Element("DecreaseCoefficient").Value),
                StartTimeMoment = Convert.ToInt32(xtech.Element("StartTimeMoment").Value),
                RDCost = ParseDouble(xtech.Element("RDCost").Value)
            }).ToArray();
        }

        // Ответы и результаты - начальное состояние (раунд 1), история платежей - без платежей
        private static void CreateNewGameFiles()
        {
            // Answers and results both start with the same round 1, so ProcessDataAtRound then
            // sets the current round to 2.
            List<RoundStats> initialData = new List<RoundStats> { CreateInitialRound() };
            SaveRounds(GameSettings.FilenameUserAnswers, initialData);
            SaveRounds(GameSettings.FilenameUserReports, initialData);
            SavePlayerPaymentHistory(PaymentHistoryFilePath, CreateEmptyPaymentHistory());
        }

        /// <summary>
        /// Раунд 1: для каждого игрока - метрики, которые модель читает за предыдущий раунд, и базовая технология
        /// </summary>
        private static RoundStats CreateInitialRound()
        {
            List<string> users = GameModel.GetCompoundActiveUsernames(UsersFilePath);
            // baseTech.Clone() below throws NullReferenceException if the base technology name is
            // not in the catalogue.
            Technology baseTech = GetTechnologyByName(GameSettings.BaseTechnologyName);
            double unitCost = GameSettings.BaseTechnologyCost;
            // The opening price is 1.25 times the unit cost: a cost of 100 gives a price of 125
            // and a unit profit of 25.
            double price = 1.25 * unitCost;

            RoundStats round = new RoundStats() { RoundNumber = 1 };
            foreach (string user in users)
            {
                PlayerAnswer answer = new PlayerAnswer(user, "Product", new List<Metric>(), "Player", "TechnologyA_VersionX");
                answer.PlayerTechnology = baseTech.Clone();
                answer.Metrics.Add(new Metric("Price", price));
                answer.Metrics.Add(new Metric("PriceManual", price));
                answer.Metrics.Add(new Metric("PriceOptimal", price));
                answer.Metrics.Add(new Metric("Order", 0));
                answer.Metrics.Add(new Metric("MarketingInvestment", 0));
                answer.Metrics.Add(new Metric("ReferencePrice", price));
                // Equal split: four users start at 0.25 each.
                answer.Metrics.Add(new Metric("MarketShare", 1.0 / users.Count));
                answer.Metrics.Add(new Metric("UnitProductionCost", unitCost));
                answer.Metrics.Add(new Metric("UnitCost", unitCost));
                answer.Metrics.Add(new Metric("UnitProfit", price - unitCost));
                answer.Metrics.Add(new Metric("AveragePrice", price));
                // Every other metric starts at zero.
                foreach (string metricName in new[] { "ProductionCost", "TotalProductionCost", "Sales", "TotalSales",
                    "UnitMonthPayment", "MonthPayment", "TotalMonthPayment", "UnitRDPayment", "RDPayment", "TotalRDPayment",
                    "UnitPercentPayment", "PercentPayment", "TotalPercentPayment", "Revenue", "TotalRevenue", "Cost", "TotalCost",
                    "Profit", "TotalProfit", "ROI", "TotalROI", "AverageRDPayment", "AveragePercentPayment", "AverageProfit" })
                {
                    answer.Metrics.Add(new Metric(metricName, 0));
                }
                round.PlayerAnswers.Add(answer);
            }

            // Функция памяти рекламы (GameModel.GetMarketingInvestment в ручном режиме)
            PlayerAnswer marketing = new PlayerAnswer("MarketingMemory", "Product", new List<Metric>(), "Marketing", "Advertising");
            // Type "Marketing" keeps this row out of the completeness check and the CSV rows; the
            // weights halve from Round1 to Round3.
            marketing.PlayerTechnology = new Technology() { Name = "" };
            marketing.Metrics.Add(new Metric("Round1", 1.0));
            marketing.Metrics.Add(new Metric("Round2", 0.5));
            marketing.Metrics.Add(new Metric("Round3", 0.25));
            round.PlayerAnswers.Add(marketing);

            return round;
        }

        /// <summary>
        /// One entry per active user, each holding every catalogue technology in TechnologiesData
        /// order, with zeroed arrays of MaxQRounds slots and default scalar fields,
        /// RoundNumberStartUse 0 included.
        /// </summary>
        private static PlayerPaymentHistory CreateEmptyPaymentHistory()
        {
            List<string> users = GameModel.GetCompoundActiveUsernames(UsersFilePath);
            PlayerPaymentHistoryItem[] players = users.Select(user => new PlayerPaymentHistoryItem(user,
                TechnologiesData.Select(tech => new TechnologyPaymentHistoryItem()
                {
                    TechnologyName = tech.Name,
                    MonthPaymentNatural = new double[GameSettings.MaxQRounds],
                    RDPaymentNatural = new double[GameSettings.MaxQRounds],
                    PercentPaymentNatural = new double[GameSettings.MaxQRounds]
                }).ToArray())).ToArray();
            return new PlayerPaymentHistory(players);
        }

        // Ответы и результаты: <Rounds><Round Number><PlayerAnswer ... Technology><Metric Name Value/>
        private static void SaveRounds(string filename, List<RoundStats> lstRounds)
        {
            // Null strings are written as empty attributes, so they reload as "" and not null; a
            // missing technology is written with an empty name.
            XElement root = new XElement("Rounds");
            foreach (RoundStats round in lstRounds)
            {
                XElement xround = new XElement("Round", new XAttribute("Number", round.RoundNumber));
                foreach (PlayerAnswer answer in round.PlayerAnswers)
                {
                    XElement xans = new XElement("PlayerAnswer",
                        new XAttribute("PlayerName", answer.PlayerName ?? ""),
                        new XAttribute("ProductName", answer.ProductName ?? ""),
                        new XAttribute("Type", answer.Type ?? ""),
                        new XAttribute("Predicate", answer.Predicate ?? ""),
                        new XAttribute("Technology", (answer.PlayerTechnology != null) ? answer.PlayerTechnology.Name ?? "" : ""));
                    foreach (Metric metric in answer.Metrics)
                    {
                        xans.Add(new XElement("Metric", new XAttribute("Name", metric.MetricName), new XAttribute("Value", FormatDouble(metric.MetricValue))));
                    }
                    xround.Add(xans);
                }
                root.Add(xround);
            }
            SaveXml(filename, root);
        }

        private static void SaveXml(string filename, XElement root)
        {
            // Creates the target folder first; Directory.CreateDirectory does nothing when the
            // folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(filename));
            new XDocument(root).Save(filename);
        }

        private static string FormatDouble(double value)
        {
            // The "R" round-trip format with invariant culture always writes a dot as the decimal
            // separator, matching ParseDouble on any locale.
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        private static double ParseDouble(string value)
        {
            // Null input yields 0; text that is not a number throws FormatException.
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
        #endregion //Helpers
    }
}
