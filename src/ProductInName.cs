/*
 * On module load, clears the module's log file and applies the Harmony patches in the assembly.
 * The patch runs after the village nameplate's name getter and appends the village's primary
 * product to the shown name. Log and ERROR briefly swap Harmony's shared FileLog writer so their
 * lines go to the module's own file.
 */
using HarmonyLib;
using System;
using System.IO;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.MountAndBlade;
using TaleWorlds.Localization;
using TaleWorlds.CampaignSystem;
using SandBox.ViewModelCollection.Nameplate;

namespace ProductInName
{
    public class ModuleMain : MBSubModuleBase
    {
        public static readonly string MODULE_ID = "ProductInName";
        public static readonly string MODULE_HOME = BasePath.Name + "Modules/" + MODULE_ID + "/";
        protected override void OnSubModuleLoad()
        {
            // Deleting before the first Log call makes each launch start a fresh log.
            CleanUpLogFile();
            Log("Initializing...");

            Log("Injecting code...");
            Harmony harmony = new Harmony("example.modauthor.mnb2." + MODULE_ID);
            // PatchAll picks up the Patch class by its attributes, so the nameplate postfix takes
            // effect from here.
            harmony.PatchAll();

            Log("Done.");
        }

        public static void CleanUpLogFile()
        {
            var path = MODULE_HOME+"output.log.txt";
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        public static void Log(string log)
        {
            var old = FileLog.LogWriter;
            using (FileLog.LogWriter = File.AppendText(MODULE_HOME+"output.log.txt"))
            FileLog.Log(DateTime.Now.ToString() + "[INFO]: " + log);
            // FileLog.LogWriter is shared Harmony state, so the previous writer is restored after each
            // write to keep other users of FileLog writing to their own file.
            FileLog.LogWriter = old;
        }
        public static void ERROR(string log)
        {
            var old = FileLog.LogWriter;
            using (FileLog.LogWriter = File.AppendText(MODULE_HOME+ "output.log.txt"))
            FileLog.Log(DateTime.Now.ToString()+ "[ERROR]: " + log);
            FileLog.LogWriter = old;
        }
    }

    [HarmonyPatch]
    public class Patch
    {
        //settlement name patch
        [HarmonyPatch(typeof(SettlementNameplateVM), "get_Name")]
        private static void Postfix(ref string __result, SettlementNameplateVM __instance)
        {
            // As a postfix, this runs after the original getter, so __result already holds the
            // settlement name.
            var settlement = __instance.Settlement;
            if (settlement != null && settlement.IsVillage)
            {
                var village = settlement.GetComponent<Village>();
                if (village != null)
                {
                    // If the name is null, concatenation treats it as empty and gives "Name ()"; a
                    // product named Grain gives "Name (Grain)".
                    string food = village.VillageType.PrimaryProduction.Name?.ToString();
                    __result += " (" + food +")";
                }
            }
        }
    }
}
