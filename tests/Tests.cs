/*
 * Runs the stub game once from the static constructor with console output captured, then checks
 * the module's log file, the printed nameplates, and that ModuleMain.ERROR appends to the log and
 * leaves FileLog.LogWriter null.
 */
using System;
using System.IO;
using HarmonyLib;
using ProductInName;
using TaleWorlds.MountAndBlade;
using Xunit;

public class ModuleTests
{
    const string LogFile = "Modules/ProductInName/output.log.txt";
    static readonly StringWriter Output = new();

    // The game's part, once, from the repository's root: the game's folder.
    static ModuleTests()
    {
        Directory.SetCurrentDirectory(AppContext.BaseDirectory + "../../../../");
        // The marker lets the first test show that loading replaced the old log rather than
        // appending to it.
        File.WriteAllText(LogFile, "stale");
        Console.SetOut(Output);
        typeof(MBSubModuleBase).Assembly.EntryPoint.Invoke(null, [new[] { "Vostrum:Grain", "Omor:", "Pravend" }]);
    }

    [Fact]
    public void LoadingStartsAnEmptyLog()
    {
        var log = File.ReadAllText(LogFile);
        Assert.DoesNotContain("stale", log);
        Assert.Contains("[INFO]: Done.", log);
    }

    [Fact]
    public void VillageNameplatesShowTheProduct()
    {
        // Pravend, with no colon, is no village; Omor's empty product still adds parentheses.
        Assert.Equal(["Vostrum (Grain)", "Omor ()", "Pravend"], Output.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
    }

    [Fact]
    public void ErrorAppendsToTheLogAndRestoresTheWriter()
    {
        ModuleMain.ERROR("no village");
        Assert.EndsWith("[ERROR]: no village", File.ReadAllLines(LogFile)[^1]);
        Assert.Null(FileLog.LogWriter);
    }
}
