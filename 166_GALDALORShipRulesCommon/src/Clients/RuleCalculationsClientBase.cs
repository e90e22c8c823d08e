using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GALDALOR.ShipRules.Common.Clients
{
    /// <summary>
    /// Interface for the rule calculations client making sure consumers get same rule calculations classes.
    /// </summary>
    public interface IRuleCalculationsClient
    {
        RuleInprocClient PrescriptiveClient { get; }
    }

    /// <summary>
    /// The client (provider) factory for the rule calculations client whose instance may be shared.
    /// One instance is shared per rule category and rule edition.
    /// </summary>
    public interface IRuleCalculationsClientProvider
    {
        /// <summary>
        /// Returns the client for a particular rule category.
        /// </summary>
        /// <param name="ruleCategory">The category of the rules, i.e. MELVENIX-RU-RV about certain RU/RV rules.</param>
        /// <returns>The rule calculations client that may be used according thread safety rule described in the summary.</returns>
        IRuleCalculationsClient GetClient(GALDALOR.Nauticus.Hull.CsisModel.RuleCategories ruleCategory, int ruleEdition = 0);
    }

    /// <summary>
    /// Client entity for the rule calculations client instance providing the service.
    /// </summary>
    public class RuleCalculationsClientEntry
    {
        public Nauticus.Hull.CsisModel.RuleCategories RuleCategory { get; set; }
        public Int32 RuleEdition { get; set; }
        public IRuleCalculationsClient Client { get; set; }
    }

    /// <summary>
    /// The factory to create (and reuse) rule calculations client instances.
    /// </summary>
    public class RuleCalculationsClientProvider : IRuleCalculationsClientProvider
    {
        #region Variables

        /// <summary>
        /// The rule calculations client instances stored per rule category and rule edition.
        /// </summary>
        private static readonly List<RuleCalculationsClientEntry> Clients = new List<RuleCalculationsClientEntry>();

        /// <summary>
        /// An another lock object to sync the client creation.
        /// </summary>
        private static readonly object ClientsLock = new object();

        #endregion

        #region IRuleCalculationsClientProvider Members

        /// <summary>
        /// Returns the client for a particular rule category.
        /// </summary>
        /// <param name="ruleCategory">The category of the rules, i.e. MELVENIX-RU-RV about certain RU/RV rules.</param>
        /// <returns>The rule calculations client that may be used according thread safety rule described in the summary.</returns>
        public IRuleCalculationsClient GetClient(Nauticus.Hull.CsisModel.RuleCategories ruleCategory, int ruleEdition = 0)
        {
            lock (ClientsLock)
            {
                // The lookup runs under the lock, since the list is also written under it, so two
                // threads that both miss do not create and add two clients for the same key.
                RuleCalculationsClientEntry entry = Clients.Find(delegate(RuleCalculationsClientEntry entry2) { return entry2.RuleCategory == ruleCategory && entry2.RuleEdition == ruleEdition; });

                if (entry != null)
                    return entry.Client;

                // Creation runs under the lock, so a slow client load blocks every other
                // GetClient call, also one for an already cached client. If creation throws,
                // nothing is cached and the next call tries again.
                IRuleCalculationsClient client = GetClientFor(ruleCategory, ruleEdition);
                Clients.Add(new RuleCalculationsClientEntry { RuleCategory = ruleCategory, RuleEdition = ruleEdition, Client = client });
                return client;
            }
        }

        /// <summary>
        /// Virtual so that a subclass can supply other clients. An unknown category throws
        /// ArgumentOutOfRangeException and is never cached.
        /// </summary>
        protected virtual IRuleCalculationsClient GetClientFor(Nauticus.Hull.CsisModel.RuleCategories ruleCategory, int ruleEdition)
        {
            switch (ruleCategory)
            {
                case Nauticus.Hull.CsisModel.RuleCategories.GALRETO:
                    return new OBBEBEXClient(ruleEdition);
                case Nauticus.Hull.CsisModel.RuleCategories.OBBEBEX_HSLC:
                    return new OBBEBEX_HSLCClient(ruleEdition);
                case Nauticus.Hull.CsisModel.RuleCategories.OBBEBEX_RUNAV:
                    return new OBBEBEX_RUNAVClient(ruleEdition);
                case Nauticus.Hull.CsisModel.RuleCategories.OBBEBEX_RUYACHT:
                    return new OBBEBEX_RUYACHTClient(ruleEdition);
                case Nauticus.Hull.CsisModel.RuleCategories.CSR_H:
                    return new CSRHClient(ruleEdition);
                default:
                    throw new ArgumentOutOfRangeException("ruleCategory", ruleCategory, "Rule category is not supported.");
            }
        }

        /// <summary>
        /// Returns count of clients currently active.
        /// </summary>
        public int Count
        {
            get { return Clients.Count; }
        }

        /// <summary>
        /// In case the client provided by this provider is disposed, remove it from cache.
        /// </summary>
        /// <param name="client">The rule calculation client.</param>
        /// <returns>True if the client was removed, false otherwise.</returns>
        public bool RemoveClientFromCache(IRuleCalculationsClient client)
        {
            bool ret = false;
            lock (ClientsLock)
            {
                // The loop walks backwards so that RemoveAt does not shift entries that have not
                // been visited yet. Every entry holding this instance is removed.
                for (int i = Clients.Count - 1; i >= 0; i--)
                {
                    if (ReferenceEquals(Clients[i].Client, client))
                    {
                        Clients.RemoveAt(i);
                        ret = true;
                    }
                }
            }
            return ret;
        }

        #endregion
    }

    /// <summary>
    /// The base implementation for rule calculations client for particular rule category.
    /// Implementors may use this factory method for loading or pre-compiling the rule calculations methods.
    /// </summary>
    public abstract class RuleCalculationsClientBase
    {

        private static readonly object RuleInprocClientCreationLock = new object();
        /// <summary>
        /// Results are cached for the life of the process, keyed by all five arguments. The whole
        /// load runs under one static lock, so concurrent loads run one at a time.
        /// </summary>
        public static RuleInprocClient GetRuleInprocClient(string rulebasePath, int ruleEdition, string ruleProjectFileName, string exportedStartupScriptPath, string exportedTaskModelScriptPath)
        {
            //this may be used in execution environment not sharing the network to rulebase folder, i.e. when testing/optimizing with local files...
            lock (RuleInprocClientCreationLock)
            {
                // The key is plain concatenation with no separator, so different argument splits
                // that join to the same text share one cache entry.
                string calculationKey = rulebasePath + ruleEdition.ToString() + ruleProjectFileName + exportedStartupScriptPath + exportedTaskModelScriptPath;
                if (_cache.ContainsKey(calculationKey))
                    return _cache[calculationKey];

                // Paths are resolved relative to the folder of this assembly, not the current
                // working directory.
                string ruleServiceDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                if (ruleServiceDirectory == null) throw new NullReferenceException("ruleServiceDirectory");

                string startupFeedScriptAbsolutePath = Path.Combine(ruleServiceDirectory, rulebasePath, exportedStartupScriptPath);
                string ruleProjectAbsolutePath = Path.Combine(ruleServiceDirectory, rulebasePath, ruleProjectFileName);

                RuleInprocClient ruleClient = new RuleInprocClient { RuleEdition = ruleEdition };
                // In precompile mode the tasks assembly is loaded by name and the startup script
                // is not read. Otherwise the project is built from scripts, and the following
                // steps run in order: the references and namespaces found in the startup script
                // feed the assembly build, and the task models load after that build.
                if (RuleService.IsPrecompileMode)
                {
                    string tasksAssemblyPath = Compiler.RuleServiceCompiler.GetPrecompiledTasksAssemblyName(Path.GetFileNameWithoutExtension(ruleProjectFileName), ruleEdition);

                    ruleClient.LoadPrecompiledProject(tasksAssemblyPath, ruleProjectAbsolutePath);
                }
                else
                {
                    ruleClient.LoadRuleProject(ruleProjectAbsolutePath);
                    ruleClient.RuleService.FindScriptReferences(startupFeedScriptAbsolutePath);
                    ruleClient.RuleService.FindNamespaces(startupFeedScriptAbsolutePath);
                    ruleClient.BuildAndLoadAssemblies();
                    // The task model path is passed as given and is not combined with the rulebase
                    // directory.
                    ruleClient.LoadTaskModels(exportedTaskModelScriptPath);
                }

                // The client is added only after loading succeeds; a load that throws leaves no
                // entry.
                _cache.Add(calculationKey, ruleClient);
                return ruleClient;
            }
        }

        private static readonly Dictionary<string, RuleInprocClient> _cache = new Dictionary<string, RuleInprocClient>();
    }
}
