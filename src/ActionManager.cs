/*
 * Holds two multicast delegate lists that other code registers with and then fires through
 * ResetItem and DropItemAction: a no-argument reset callback and a four-string item-drop handler.
 */
using UnityEngine;

public class ActionManager : MonoBehaviour
{
    public delegate void Callback();
    public delegate void ItemDropAction(string self, string target, string tag, string targetTag);

    private Callback callback = null;
    private ItemDropAction itemDropAction = null;

    /// <summary>
    /// Replaces every registered callback, while Add and Delete append or remove a single entry.
    /// </summary>
    public void SetCallback(Callback _callback)
    {
        this.callback = _callback;
    }

    public void AddCallback(Callback _callback)
    {
        this.callback += _callback;
    }

    public void DeleteCallback(Callback _callback)
    {
        this.callback -= _callback;
    }

    /// <summary>
    /// Invokes each registered callback in order; with none registered the field is null and this
    /// throws.
    /// </summary>
    public void ResetItem()
    {
        callback();
    }

    public void SetItemAction(ItemDropAction action)
    {
        itemDropAction = action;
    }

    public void AddAction(ItemDropAction action)
    {
        itemDropAction += action;
    }

    public void DeleteAction(ItemDropAction action)
    {
        itemDropAction -= action;
    }

    /// <summary>
    /// Needs at least one registered action, as ResetItem does.
    /// </summary>
    public void DropItemAction(string self, string target, string tag, string targetTag) {
        itemDropAction(self, target, tag, targetTag);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
