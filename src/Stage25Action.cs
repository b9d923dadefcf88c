/*
 * Runs one puzzle stage as a Unity scene controller. Tap handlers and item-drop callbacks drive a
 * chain: pick up the snowman, use it on the fire to reveal a bucket, fill the bucket at the water
 * supply, pour it on the fire, and a santa falls. After the player scrolls off page 2, the key
 * appears, and using it on the door lets a door tap start the clear. Wrong taps on the water, boss
 * or burning fire start game-over coroutines. The inventory lives in itemManager.itemList, where
 * "ITEM_NONE" marks an empty slot, and ResetItemList copies it onto the slot objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage25Action : MonoBehaviour {
    //物と画像
    //ドア
    [SerializeField]
    private GameObject object_door;
    [SerializeField]
    private GameObject obj_boss;
    [SerializeField]
    private GameObject obj_water;
    [SerializeField]
    private GameObject obj_boss10;
    [SerializeField]
    private GameObject obj_boss10_target;
    [SerializeField]
    private GameObject obj_snowman;
    [SerializeField]
    private GameObject obj_snowman2;
    [SerializeField]
    private GameObject obj_snowman3;
    [SerializeField]
    private GameObject obj_snowman4;
    [SerializeField]
    private GameObject obj_bucket;
    [SerializeField]
    private GameObject obj_bucket2;
    [SerializeField]
    private GameObject obj_fire;
    [SerializeField]
    private GameObject obj_santa1;
    [SerializeField]
    private GameObject obj_santa2;
    [SerializeField]
    private GameObject obj_santa3;
    [SerializeField]
    private GameObject obj_player;
    [SerializeField]
    private GameObject obj_key;
    [SerializeField]
    private Sprite image_door_open;
    [SerializeField]
    private Sprite image_boss2;
    [SerializeField]
    private Sprite image_water1;
    [SerializeField]
    private Sprite image_water2;
    [SerializeField]
    private Sprite image_water3;
    [SerializeField]
    private Sprite image_water4;
    [SerializeField]
    private Sprite image_snowman2;
    [SerializeField]
    private Sprite image_snowman3;
    [SerializeField]
    private Sprite image_fire2;
    [SerializeField]
    private Sprite itemImgSnowman;
    [SerializeField]
    private Sprite itemImgBucket1;
    [SerializeField]
    private Sprite itemImgBucket2;
    [SerializeField]
    private Sprite itemImgKey;


    /// <summary>
    /// Set by OnKeyUse; onTapLockedDoor only goes on to the clear sequence once this is true.
    /// </summary>
    private bool isKeyDropToDoor;
    /// <summary>
    /// Set at the end of doBucket2. It makes OnTapFire do nothing and lets OnCheckSanta start
    /// watching the scroll page.
    /// </summary>
    private bool isFireBunished;
    /// <summary>
    /// Latches true on the first frame after the fire is out where snapScroll.hIndex is not 2.
    /// </summary>
    private bool isSceneChanged;
    private bool canTapDoor;
    private bool isDoorOpened;

    /// <summary>
    /// Set in OnTapKey at the same moment the key is hidden, so Update stops calling doSanta3,
    /// which would otherwise re-show the key every frame.
    /// </summary>
    private bool hasKey;
    /// <summary>
    /// Switched on when a tap sequence starts and off when it finishes or when an item popup is
    /// confirmed.
    /// </summary>
    [SerializeField]
    private GameObject gameOverlap;
    
    [SerializeField]
    private ItemManager itemManager;
    [SerializeField]
    private GameObject clearManager;
    [SerializeField]
    private GameObject gameOverManager;
    [SerializeField]
    private SnapScrollRect snapScroll;
    /// <summary>
    /// Adds a StageManager object when none exists, because onTapLockedDoor reads
    /// StageManager.Instance.StageNumber.
    /// </summary>
    public void Awake()
    {
        if (StageManager.Instance == null)
        {
            GameObject obj = new GameObject("StageManager");
            obj.AddComponent<StageManager>();
        }
    }
    void OnDisable()
    {
    }
    /// <summary>
    /// Registers ItemUseAction with the ActionManager found by the "Manager" tag. If no such object
    /// exists, item drops are not routed to this stage.
    /// </summary>
    void OnEnable()
    {
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            manager.GetComponent<ActionManager>().AddAction(ItemUseAction);
        }
    }
    void Update()
    {
        if(this.hasKey)
        {
            return;
        }

        this.OnCheckSanta();
    }

    /// <summary>
    /// Example: the fire goes out while hIndex is 2, so nothing happens. When the player scrolls to
    /// page 0, isSceneChanged becomes true, and on the next frame doSanta3 swaps santa3 for the
    /// key.
    /// </summary>
    public void OnCheckSanta()
    {
        if (isFireBunished && isSceneChanged)
        {
            this.doSanta3();
        }
        else if (isFireBunished && this.snapScroll.hIndex != 2)
        {
            this.isSceneChanged = true;
        }
    }

    public void doSanta3()
    {
        this.obj_santa3.SetActive(false);
        this.obj_key.SetActive(true);
    }

    /// <summary>
    /// Uses the water supply with no bucket. This leads to game over.
    /// </summary>
    public void OnTapWater()
    {
        this.gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_WaterSupply",false);
        StartCoroutine(doWater());
    }

    /// <summary>
    /// Steps the water sprite through 2 then 3 at 0.5-second intervals. It then slides boss10 to
    /// the target's local x over 0.5 seconds.
    /// </summary>
    IEnumerator doWater()
    {
        this.obj_water.GetComponent<Image>().sprite = this.image_water2;
        yield return new WaitForSeconds(0.5f);
        this.obj_water.GetComponent<Image>().sprite = this.image_water3;
        yield return new WaitForSeconds(0.5f);
        this.obj_boss10.SetActive(true);
        // The game-over coroutine starts only from LeanTween's completion callback, after the
        // slide ends.
        LeanTween.moveLocalX(this.obj_boss10,this.obj_boss10_target.transform.localPosition.x,0.5f).setOnComplete(() =>{
            StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
        });
    }

    //雪だるまをタップ
    public void OnTapSnowMan()
    {
        this.gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get",false);
        this.obj_snowman.SetActive(false);
        // The snowman enters itemList only when onTapItemGetOk later reads itemManager.tappedItem,
        // so the overlay stays on until OK is tapped.
        this.itemManager.OnTappedItem("item/snowman");
        this.itemManager.getItemPopup("m161_snowman1_pop");
    }
    //雪だるまを使った時
    public void OnUseSnowMan()
    {
        this.gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set",false);
        StartCoroutine(doSnowman());
    }

    /// <summary>
    /// Removes the snowman first. It then shows snowman2, snowman3 and snowman4 in turn at
    /// 0.5-second steps, reveals the bucket, and turns the overlay off.
    /// </summary>
    IEnumerator doSnowman()
    {
        this.deleteItem("item/snowman");
        this.obj_snowman2.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        this.obj_snowman2.SetActive(false);
        this.obj_snowman3.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        this.obj_snowman3.SetActive(false);
        this.obj_snowman4.SetActive(true);
        this.obj_bucket.SetActive(true);
        this.gameOverlap.SetActive(false);
    }

    //バケツ
    public void OnTapBucket()
    {
        this.gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get",false);
        this.obj_bucket.SetActive(false);
        this.itemManager.OnTappedItem("item/bucket1");
        this.itemManager.getItemPopup("m164_bucket1_pop");
    }
    //バケツを使った時
    public void OnUseBucket1()
    {
        this.gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_WaterSupply",false);
        StartCoroutine(doBucket1());
    }

    /// <summary>
    /// Takes bucket1, shows the filling sprite for 0.5 seconds, then offers bucket2 through a popup
    /// and restores the water sprite. The overlay stays on until onTapItemGetOk.
    /// </summary>
    IEnumerator doBucket1()
    {
        this.deleteItem("item/bucket1");
        this.obj_water.GetComponent<Image>().sprite = this.image_water4;
        yield return new WaitForSeconds(0.5f);
        SoundControl.Instance.playSE("s_get",false);
        this.itemManager.OnTappedItem("item/bucket2");
        this.itemManager.getItemPopup("m165_bucket2_pop");
        this.obj_water.GetComponent<Image>().sprite = this.image_water1;
    }
    //バケツ2を火につかった
    public void OnUseWaterBucket()
    {
        this.gameOverlap.SetActive(true);
        StartCoroutine(doBucket2());
    }

    /// <summary>
    /// Timeline: at 0 s bucket2 tilts 90 degrees over 0.5 s. At 1 s the fire sprite changes and
    /// bucket2 is removed. At 2 s santa1 drops to santa2's y over 0.1 s. At 3 s santa3 replaces
    /// santa1 and the overlay goes off.
    /// </summary>
    IEnumerator doBucket2()
    {
        this.obj_bucket2.SetActive(true);
        LeanTween.rotateLocal(this.obj_bucket2,new Vector3(0f,0f,90f),0.5f);
        yield return new WaitForSeconds(1f);
        this.obj_bucket2.SetActive(false);
        this.obj_fire.GetComponent<Image>().sprite = this.image_fire2;
        SoundControl.Instance.playSE("s_fire",false);
        this.deleteItem("item/bucket2");
        yield return new WaitForSeconds(1f);
        this.obj_santa1.SetActive(true);
        LeanTween.moveLocalY(this.obj_santa1,this.obj_santa2.transform.localPosition.y,0.1f);
        SoundControl.Instance.playSE("s_drop",false);
        yield return new WaitForSeconds(1f);
        this.obj_santa1.SetActive(false);
        this.obj_santa3.SetActive(true);
        
        // Set only after the whole three-second sequence, so the santa check starts from here.
        this.isFireBunished = true;
        this.gameOverlap.SetActive(false);
    }

    //火柱をタップ
    public void OnTapFire()
    {
        // Once the fire is out, tapping it does nothing.
        if (this.isFireBunished)
        {
            return;
        }
        this.gameOverlap.SetActive(true);
        this.obj_player.SetActive(true);
        StartCoroutine(this.gameOverManager.GetComponent<GameOverManager>().doGameOver(14,1f));
    }

    /// <summary>
    /// The key goes into the inventory through the same popup and OK path as other items.
    /// </summary>
    public void OnTapKey()
    {
        this.gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get",false);
        this.obj_key.SetActive(false);
        this.itemManager.OnTappedItem("item/key");
        this.itemManager.getItemPopup("m05_key_pop");
        this.hasKey = true;
    }
    
    /// <summary>
    /// Shows the second boss sprite before the game-over coroutine starts.
    /// </summary>
    public void OnTapBoss()
    {
        this.gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex",false);
        this.obj_boss.GetComponent<Image>().sprite = this.image_boss2;
        StartCoroutine(this.gameOverManager.GetComponent<GameOverManager>().doGameOver(1,1f));
    }

    /// <summary>
    /// Opens the door right away and consumes the key. The clear itself waits for a separate door
    /// tap.
    /// </summary>
    public void OnKeyUse(){
        SoundControl.Instance.playSE("s_door_open",false);
        this.object_door.GetComponent<Image>().sprite = this.image_door_open;
        this.deleteItem("item/key");
        this.isKeyDropToDoor = true;
    }
    /// <summary>
    /// Before the key is used, a tap only plays the locked sound.
    /// </summary>
    public void onTapLockedDoor(){
        if(!this.isKeyDropToDoor){
            SoundControl.Instance.playSE("s_dont_open",false);
            return;
        }

        // Passes the current stage number from StageManager into ClearManager.doClear.
        StartCoroutine(this.clearManager.GetComponent<ClearManager>().doClear(15, StageManager.Instance.StageNumber));
    }
    /// <summary>
    /// Dispatches on the dragged item's tag and the target object's name. Each check is
    /// independent, and any other pairing is ignored. The snowman and bucket2 both target obj_fire
    /// and differ only by tag.
    /// </summary>
    public void ItemUseAction(string self, string target, string tag, string targetTag) {
        if (tag == "item/key" && target == "Image_door") {
            this.OnKeyUse();
        }

        if (tag == "item/snowman" && target == "obj_fire") {
            this.OnUseSnowMan();
        }
        if (tag == "item/bucket1" && target == "obj_watersupply") {
            this.OnUseBucket1();
        }
        if (tag == "item/bucket2" && target == "obj_fire") {
            this.OnUseWaterBucket();
        }
    }
    /// <summary>
    /// Adds the pending item, then resets slot positions and releases the overlay.
    /// </summary>
    public void onTapItemGetOk(){
        SoundControl.Instance.playSE("s_OK",false);
        this.itemManager.hideItemPop();
        this.addItem(itemManager.tappedItem);
        this.itemManager.ResetAllItemPos();
        this.gameOverlap.SetActive(false);
    }
    /// <summary>
    /// Index i maps to slots item1 through item5. For an index of 5 or more, targetItem keeps its
    /// previous value, so item5 is reused. A slot that is already hidden with "ITEM_NONE" matches
    /// no branch and stays as it is.
    /// </summary>
    private void ResetItemList()
    {
        GameObject targetItem = this.itemManager.item1;
        for (int i = 0; i < this.itemManager.itemList.Count; i++)
        {
            if (i == 0) { targetItem = this.itemManager.item1; }
            if (i == 1) { targetItem = this.itemManager.item2; }
            if (i == 2) { targetItem = this.itemManager.item3; }
            if (i == 3) { targetItem = this.itemManager.item4; }
            if (i == 4) { targetItem = this.itemManager.item5; }
            // Hides an active slot whose entry was emptied.
            if (targetItem.activeSelf && this.itemManager.itemList[i] == "ITEM_NONE")
            {
                targetItem.SetActive(false);
                continue;
            }

            if (this.itemManager.itemList[i] == "item/snowman")
            {
                targetItem.GetComponent<Image>().sprite = this.itemImgSnowman;
                targetItem.tag = "item/snowman";
                targetItem.SetActive(true);
                continue;
            }
            if (this.itemManager.itemList[i] == "item/bucket1")
            {
                targetItem.GetComponent<Image>().sprite = this.itemImgBucket1;
                targetItem.tag = "item/bucket1";
                targetItem.SetActive(true);
                continue;
            }
            if (this.itemManager.itemList[i] == "item/bucket2")
            {
                targetItem.GetComponent<Image>().sprite = this.itemImgBucket2;
                targetItem.tag = "item/bucket2";
                targetItem.SetActive(true);
                continue;
            }

            if (this.itemManager.itemList[i] == "item/key")
            {
                targetItem.GetComponent<Image>().sprite = this.itemImgKey;
                targetItem.tag = "item/key";
                targetItem.SetActive(true);
                continue;
            }
           
        }
    }
    /// <summary>
    /// Fills the first "ITEM_NONE" entry, or appends if there is none. Example:
    /// ["item/key","ITEM_NONE"] plus "item/bucket2" gives ["item/key","item/bucket2"].
    /// </summary>
    private void addItem(string item)
    {
        bool isAdded = false;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (itemManager.itemList[i] != null && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemManager.itemList[i] = item;
                isAdded = true;
                break;
            }
        }
        if (!isAdded)
        {
            itemManager.itemList.Add(item);
        }
        ResetItemList();
    }
    /// <summary>
    /// Empties only the first matching entry.
    /// </summary>
    private void deleteItemOnce(string item)
    {
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (item == itemManager.itemList[i])
            {
                itemManager.itemList[i] = "ITEM_NONE";
                break;
            }
        }
        ResetItemList();
    }
    /// <summary>
    /// Empties every matching entry without shrinking the list, so the other items keep their slot
    /// indexes.
    /// </summary>
    private void deleteItem(string item)
    {
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (item == itemManager.itemList[i])
            {
                itemManager.itemList[i] = "ITEM_NONE";
            }
        }
        ResetItemList();
    }
}
