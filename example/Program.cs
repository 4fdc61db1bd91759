// Walks each flare from items.xml through holding, lighting, relighting, burning out, lighting
// when spent, dropping and deactivating, and prints its state after every step. The folder is the
// first argument or else the program's own directory.
var folder = args.FirstOrDefault() ?? AppContext.BaseDirectory;
Console.WriteLine($"loaded {Host.LoadMod(folder).Name} from {folder}");
foreach (var item in Host.MakeItems(folder).OfType<ItemClassFlare>())
{
    var data = Host.Hold(item);
    var model = data.model;
    Show("hold");
    item.OnHoldingItemActivated(data);
    Show("light");
    item.OnHoldingUpdate(data);
    item.OnHoldingItemActivated(data);
    Show("use again");
    while (data.itemValue.Meta > 0)
    {
        item.OnHoldingUpdate(data);
    }
    Show("burnt out");
    item.OnHoldingItemActivated(data);
    // Show reads model at call time, so from here on it reports the dropped flare's model.
    model = Host.Drop(item, data.itemValue).model;
    Show("light, drop");
    item.Deactivate(data.itemValue);
    Show("deactivate");

    void Show(string step) => Console.WriteLine($"{step}: Meta {data.itemValue.Meta}, shown [{string.Join(", ", Host.Shown(model))}]"
        + $", sound {model.GetComponent<UnityEngine.AudioSource>().isPlaying}, RPCs [{string.Join(", ", data.gameManager.sent)}], flares {data.holdingEntity.inventory.slots[0].count}, pick up {item.CanCollect(data.itemValue)}");
}
