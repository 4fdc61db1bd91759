// Plain stand-in for the game's classes that the mod calls.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public interface IModApi
{
    void InitMod(Mod _modInstance);
}

public class Mod
{
    public string Name;
}

public class ItemClass
{
    public DynamicProperties Properties = new();

    public virtual void Init() { }
    public virtual void StartHolding(ItemInventoryData _data, Transform _modelTransform) { }
    public virtual void OnHoldingItemActivated(ItemInventoryData _data) { }
    public virtual void OnHoldingUpdate(ItemInventoryData _data) { }
    public virtual void OnHoldingReset(ItemInventoryData _data) { }
    public virtual void OnMeshCreated(ItemWorldData _data) { }
    public virtual bool CanDrop(ItemValue _iv = null) => true;
    public virtual void Deactivate(ItemValue _iv) { }
    public virtual bool CanCollect(ItemValue _iv) => true;
}

public class DynamicProperties
{
    public Dictionary<string, string> Values = new();

    public string GetString(string _name) => Values.TryGetValue(_name, out var value) ? value : "";

    public void ParseFloat(string _name, ref float _value)
    {
        if (Values.TryGetValue(_name, out var value))
        {
            _value = float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}

public class ItemValue
{
    public int Meta;
}

public class ItemStack
{
    public ItemValue itemValue;
    public int count;
}

public class ItemInventoryData
{
    public ItemValue itemValue;
    public EntityAlive holdingEntity;
    public Transform model;
    public GameManager gameManager = new();

    public void Changed() { }
}

public class EntityAlive
{
    public int entityId;
    public bool isEntityRemote;
    public bool RightArmAnimationUse;
    public EModelBase emodel = new();
    public Inventory inventory = new();
    public Vector3 position;

    public Vector3 GetPosition() => position;
}

public class EModelBase
{
    public AvatarController avatarController = new();
}

public class AvatarController
{
    public void CancelEvent(string _name) { }
    public void TriggerEvent(string _name) { }
}

public class Inventory
{
    public ItemStack[] slots;
    public Transform[] models;
    public int holdingItemIdx;

    public void DecHoldingItem(int _count) => slots[holdingItemIdx].count -= _count;
}

public class GameManager
{
    public List<SimpleRPCType> sent = new();

    /// <summary>
    /// Records only the RPC type and sends nothing, where the game's GameManager sends the call
    /// over the network.
    /// </summary>
    public void SimpleRPC(int _entityId, SimpleRPCType _type, bool _a, bool _b) => sent.Add(_type);
}

public enum SimpleRPCType
{
    ItemActionStart,
    ItemActionStop
}

public static class Origin
{
    public static Vector3 position;
}

public class MinEventParams
{
    public static MinEventParams CachedEventParam = new();
    public EntityAlive Self;
    public Vector3 Position;
    public ItemValue ItemValue;
}

public class OnActivateItemGameObjectReference : MonoBehaviour
{
    private bool activated;

    public bool IsActivated() => activated;
    public void ActivateItem(bool _activate) => activated = _activate;
}

public class ItemWorldData
{
    public EntityItem entityItem;
}

public class EntityItem
{
    public ItemStack itemStack;
    public Transform model;

    public Transform GetModelTransform() => model;
}

public static class TransformExtensions
{
    public static Transform FindInChilds(this Transform _transform, string _name) => _transform.children
        .Select(child => child.name == _name ? child : child.FindInChilds(_name)).FirstOrDefault(found => found);
}
