/*
 * Flare item that tracks its lit state in ItemValue.Meta as a countdown of remaining ticks, where
 * 0 means unlit. Picking it up resets it unlit. Activating an unlit flare sets the fuse, shows the
 * lit transforms, hides the cap, plays audio and sends an item-action-start RPC. On the local
 * entity, each holding update counts Meta down, and at zero one item is removed from the held
 * stack. A lit flare lying in the world cannot be collected.
 */
using UnityEngine;

/// <summary>
///     An item that holds a live flare
///     and can only be reheld after activation lifespan expires.
/// </summary>
public class ItemClassFlare : ItemClass
{
    /// <summary>
    /// Fuse length in ticks. The default of 60 equals 3 seconds at the 20 ticks per second used in
    /// Init.
    /// </summary>
    private float ticksBeforeDestroy = 60;
    public string[] activationTransformToHide;


    public override void Init()
    {
        base.Init();

        var transformsUnparsed = Properties.GetString("ActivationTransformToHide");
        // Semicolon-separated child paths. An empty string leaves the array null, which
        // SetActivationTransformsActive treats as nothing to toggle.
        if (transformsUnparsed.Length > 0)
        {
            activationTransformToHide = transformsUnparsed.Split(';');
        }

        // FuseTime is read in seconds, seeded with the current default (60 / 20 = 3), then
        // converted back to ticks. For example, FuseTime 5 gives 100 ticks.
        var fuseTime = ticksBeforeDestroy / 20;
        Properties.ParseFloat("FuseTime", ref fuseTime);
        ticksBeforeDestroy = fuseTime * 20;
    }

    public override void StartHolding(ItemInventoryData _data, Transform _modelTransform)
    {
        base.StartHolding(_data, _modelTransform);

        // Clears Meta and hides the lit transforms, so a newly held flare always starts unlit.
        // ActivateHolding with 0 then switches off the model's activation reference.
        OnHoldingReset(_data);
        ActivateHolding(_data.itemValue, 0, _modelTransform);

        _data.Changed();
    }

    public override void OnHoldingItemActivated(ItemInventoryData _data)
    {
        var iv = _data.itemValue;
        // Only an unlit flare can be lit; activating a burning one does nothing.
        if (iv.Meta == 0)
        {
            _data.holdingEntity.emodel.avatarController?.CancelEvent("WeaponPreFireCancel");
            SetActivationTransformsActive(_data.holdingEntity.inventory.models[_data.holdingEntity.inventory.holdingItemIdx],
                true);
            _data.holdingEntity.RightArmAnimationUse = true;

            ActivateHolding(iv, (int) ticksBeforeDestroy, _data.model);
            _data.Changed();

            foreach (var audioSource in _data.model?.GetComponentsInChildren<AudioSource>() ?? new AudioSource[0])
            {
                audioSource.Play();
            }

            // Remote copies return here so that only the owning entity sends the start RPC.
            if (_data.holdingEntity.isEntityRemote) { return; }

            _data.gameManager.SimpleRPC(_data.holdingEntity.entityId, SimpleRPCType.ItemActionStart, false, false);
        }
    }

    public override void OnHoldingUpdate(ItemInventoryData _data)
    {
        base.OnHoldingUpdate(_data);
        // Only the local entity runs the countdown.
        if(_data.holdingEntity.isEntityRemote) { return; }

        var iv = _data.itemValue;
        if (iv.Meta > 0)
        {
            // With the default fuse, Meta falls from 60 to 0 over 60 updates.
            iv.Meta--;
            if (iv.Meta == 0)
            {
                // Uses the model's position offset by Origin.position when a model exists,
                // otherwise the entity's position.
                var position = _data.model != null ? _data.model.position + Origin.position : _data.holdingEntity.GetPosition();
                MinEventParams.CachedEventParam.Self = _data.holdingEntity;
                MinEventParams.CachedEventParam.Position = position;
                MinEventParams.CachedEventParam.ItemValue = iv;
                ActivateHolding(iv, 0, _data.model);
                // The burned-out flare is consumed from the held stack.
                _data.holdingEntity.inventory.DecHoldingItem(1);
                _data.holdingEntity.RightArmAnimationUse = true;
            }
            else
            {
                // Marks the data changed on each tick while the flare is still burning.
                _data.Changed();
            }
        }
    }

    public override void OnHoldingReset(ItemInventoryData _data)
    {
        _data.itemValue.Meta = 0;
        SetActivationTransformsActive(_data.holdingEntity.inventory.models[_data.holdingEntity.inventory.holdingItemIdx],
                false);

        if(!_data.holdingEntity.isEntityRemote)
        {
            _data.gameManager.SimpleRPC(_data.holdingEntity.entityId, SimpleRPCType.ItemActionStop, false, false);
        }

        if (_data.holdingEntity.emodel.avatarController != null)
        {
            _data.holdingEntity.emodel.avatarController.TriggerEvent("WeaponPreFireCancel");
        }
    }

    public override void OnMeshCreated(ItemWorldData _data)
    {
        var entityItem = _data.entityItem;
        // A dropped flare shows its lit or unlit look according to its Meta.
        SetActivationTransformsActive(entityItem.GetModelTransform(), entityItem.itemStack.itemValue.Meta != 0);
    }

    public override bool CanDrop(ItemValue _iv = null)
    {
        return true;
    }

    public override void Deactivate(ItemValue _iv)
    {
        _iv.Meta = 0;
    }

    public override bool CanCollect(ItemValue _iv)
    {
        // Only an unlit flare (Meta 0) can be picked up.
        return _iv.Meta == 0;
    }

    private void ActivateHolding(ItemValue iv, int ticks, Transform transform)
    {
        iv.Meta = ticks;

        if (transform == null) { return; }

        var reference = transform.GetComponent<OnActivateItemGameObjectReference>();
        if (reference != null)
        {
            // Any nonzero tick count counts as lit. ActivateItem is called only when the state
            // actually differs.
            var shouldActivate = ticks != 0;
            if (reference.IsActivated() != shouldActivate)
            {
                reference.ActivateItem(shouldActivate);
            }
        }
    }

    private void SetActivationTransformsActive(Transform item, bool isActive)
    {
        // The cap is always set to the opposite of the listed transforms: visible when unlit,
        // hidden when lit.
        SetCapActive(item, !isActive);

        if (activationTransformToHide == null) { return; }

        foreach (var transformPath in activationTransformToHide)
        {
            var activationTransform = item.FindInChilds(transformPath);
            // Paths not found under the model are skipped.
            if (activationTransform)
            {
                activationTransform.gameObject.SetActive(isActive);
            }
        }
    }

    private void SetCapActive(Transform item, bool isActive)
    {
        var cap = item.FindInChilds("Flare_Cap");
        if (cap)
        {
            cap.gameObject.SetActive(isActive);
        }
    }
}
