/*
 * Plays the game's side for the mod. LoadMod names a Mod from ModInfo.xml and passes it to each
 * IModApi type in CaveAssets.dll. MakeItems builds items from Config/items.xml. Hold and Drop give
 * a flare a new placeholder model, either in a fake player's hand or on the ground, and call its
 * matching hook. Shown lists which parts of a model are active.
 */
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

// Does the game's part for the mod.
public static class Host
{
    public static Mod LoadMod(string folder)
    {
        var mod = new Mod { Name = (string)XElement.Load(Path.Combine(folder, "ModInfo.xml")).Element("Name").Attribute("value") };
        foreach (var type in Assembly.LoadFrom(Path.Combine(folder, "CaveAssets.dll")).GetTypes().Where(typeof(IModApi).IsAssignableFrom))
        {
            ((IModApi)Activator.CreateInstance(type)).InitMod(mod);
        }
        return mod;
    }

    public static List<ItemClass> MakeItems(string folder) => XElement.Load(Path.Combine(folder, "Config", "items.xml")).Descendants("item").Select(element =>
    {
        var values = element.Elements("property").ToDictionary(p => (string)p.Attribute("name"), p => (string)p.Attribute("value"));
        // Class picks the type by prefixing ItemClass, so Class Flare gives ItemClassFlare. An
        // unknown name throws instead of giving null, and a missing Class property throws
        // KeyNotFoundException.
        var item = (ItemClass)Activator.CreateInstance(Type.GetType("ItemClass" + values["Class"], true));
        item.Properties.Values = values;
        item.Init();
        return item;
    }).ToList();

    public static ItemInventoryData Hold(ItemClassFlare item, bool remote = false)
    {
        var model = Model(item);
        var player = new EntityAlive { isEntityRemote = remote };
        player.inventory.slots = [new ItemStack { itemValue = new ItemValue(), count = 2 }];
        player.inventory.models = [model];
        // data shares the slot's ItemValue object, so Meta changes made through data also show in
        // the inventory slot.
        var data = new ItemInventoryData { itemValue = player.inventory.slots[0].itemValue, holdingEntity = player, model = model };
        item.StartHolding(data, model);
        return data;
    }

    public static EntityItem Drop(ItemClassFlare item, ItemValue itemValue)
    {
        var entityItem = new EntityItem { itemStack = new ItemStack { itemValue = itemValue }, model = Model(item) };
        item.OnMeshCreated(new ItemWorldData { entityItem = entityItem });
        return entityItem;
    }

    public static IEnumerable<string> Shown(Transform model) => model.children.Where(part => part.gameObject.activeSelf).Select(part => part.name);

    // A blank placeholder for the missing art.
    private static Transform Model(ItemClassFlare item)
    {
        var model = new GameObject("Flare").transform;
        // A null part list still yields the Flare_Cap child. With parts Flare_Flame and
        // Flare_Light, the model gets those two and then the cap, all active at first.
        foreach (var name in (item.activationTransformToHide ?? []).Append("Flare_Cap"))
        {
            model.children.Add(new GameObject(name).transform);
        }
        model.gameObject.AddComponent<AudioSource>();
        model.gameObject.AddComponent<OnActivateItemGameObjectReference>();
        return model;
    }
}
