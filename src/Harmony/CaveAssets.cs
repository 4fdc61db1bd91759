using HarmonyLib;
using System.Reflection;

namespace Harmony
{
    /// <summary>
    /// IModApi Implementation, handles the Harmony library initialization
    /// </summary>
    public class CaveAssets : IModApi
    {
        public void InitMod(Mod _modInstance)
        {
            // Uses the mod name as the Harmony id so its patches stay grouped per mod.
            var harmony = new HarmonyLib.Harmony(_modInstance.Name);
            harmony.PatchAll(Assembly.GetExecutingAssembly());
        }
    }
}
