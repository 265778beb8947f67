// A plain stand-in for the game, Mount & Blade II: Bannerlord. Its start loads the modules that
// Modules/*/SubModule.xml name, then prints the nameplate name of each argument's settlement.
using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using TaleWorlds.Core;
using TaleWorlds.Library;
using TaleWorlds.Localization;
using TaleWorlds.MountAndBlade;
using TaleWorlds.CampaignSystem;
using SandBox.ViewModelCollection.Nameplate;

// Creates and loads each submodule that a Modules SubModule.xml names, then, for each argument of
// the form name or name:product, builds a settlement that is a village only when there is a
// product part, and prints its nameplate name.
foreach (var file in Directory.GetFiles(BasePath.Name + "Modules", "SubModule.xml", SearchOption.AllDirectories))
{
    foreach (var subModule in XDocument.Load(file).Descendants("SubModule"))
    {
        var dll = Path.GetDirectoryName(file) + "/bin/Win64_Shipping_Client/" + subModule.Element("DLLName").Attribute("value").Value;
        var type = Assembly.LoadFrom(dll).GetType(subModule.Element("SubModuleClassType").Attribute("value").Value);
        ((MBSubModuleBase)Activator.CreateInstance(type)).OnSubModuleLoad();
    }
}
foreach (var arg in args)
{
    var parts = arg.Split(':');
    var settlement = new Settlement { Name = parts[0] };
    if (parts.Length > 1)
    {
        var product = new ItemObject { Name = parts[1] == "" ? null : new TextObject(parts[1]) };
        settlement.Village = new Village { VillageType = new VillageType { PrimaryProduction = product } };
    }
    Console.WriteLine(new SettlementNameplateVM { Settlement = settlement }.Name);
}

namespace TaleWorlds.Library
{
    public static class BasePath
    {
        public static string Name => Directory.GetCurrentDirectory() + "/";
    }
}

namespace TaleWorlds.MountAndBlade
{
    public abstract class MBSubModuleBase
    {
        protected internal virtual void OnSubModuleLoad()
        {
        }
    }
}

namespace TaleWorlds.Localization
{
    public class TextObject
    {
        private readonly string _text;
        public TextObject(string text) => _text = text;
        public override string ToString() => _text;
    }
}

namespace TaleWorlds.Core
{
    public class ItemObject
    {
        public TextObject Name { get; set; }
    }
}

namespace TaleWorlds.CampaignSystem
{
    public class VillageType
    {
        public ItemObject PrimaryProduction { get; set; }
    }
    public class Village
    {
        public VillageType VillageType { get; set; }
    }
    public class Settlement
    {
        public string Name { get; set; }
        public Village Village { get; set; }
        public bool IsVillage => Village != null;
        public T GetComponent<T>() where T : class => Village as T;
    }
}

namespace SandBox.ViewModelCollection.Nameplate
{
    public class SettlementNameplateVM
    {
        public Settlement Settlement { get; set; }
        public string Name => Settlement.Name;
    }
}
