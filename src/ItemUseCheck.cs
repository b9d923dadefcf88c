/*
 * Forwards each 2D trigger entry to the ActionManager on the object named "Manager", passing the
 * names and tags of this object and of the collider it touched.
 */
using UnityEngine;

public class ItemUseCheck : MonoBehaviour
{
    private ActionManager actionManager;

    // Use this for initialization
    void Start()
    {
        // Looked up once in Start; OnTriggerEnter2D relies on it being set.
        if (actionManager == null)
        {
            actionManager = GameObject.Find("Manager").GetComponent<ActionManager>();
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnTriggerEnter2D(Collider2D collision)
    {
        // Argument order: own name, other name, own tag, other tag.
        actionManager.DropItemAction(this.gameObject.name, collision.name, this.gameObject.tag, collision.gameObject.tag);
    }
}
