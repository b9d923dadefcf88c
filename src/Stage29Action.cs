using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage29Action : MonoBehaviour
{

    [SerializeField] GameObject object_door;
    [SerializeField] GameObject obj_boss;
    [SerializeField] GameObject obj_boss4;
    [SerializeField] GameObject obj_locker1;//タップ用のロッカー
    [SerializeField] GameObject obj_net; //タップ用の網
    [SerializeField] GameObject obj_net2; //使用後の網
    [SerializeField] GameObject obj_flower;//タップ用の花
    [SerializeField] GameObject obj_flowerVase;//タップ用の花瓶
    [SerializeField] GameObject obj_key;//タップ用の鍵
    [SerializeField] GameObject obj_anim17;//蜂が襲ってくるアニメ
    [SerializeField] GameObject obj_stand_vase;//花瓶をセットしたスタンド
    [SerializeField] GameObject obj_stand_vase2;//花を挿した花瓶をセットしたスタンド
    [SerializeField] GameObject obj_stand_bee;//蜂が来たスタンド
    [SerializeField] GameObject obj_boss25;//急所のアニメ
    [SerializeField] GameObject obj_boss26;//急所のアニメ
    [SerializeField] GameObject obj_player_bee1;//蜂に襲われるアニメ
    [SerializeField] GameObject obj_player_bee2;//蜂に襲われるアニメ
    [SerializeField] GameObject obj_open_shelf_up;//タップして開いた棚の上にある棚
    [SerializeField] GameObject obj_open_shelf_mid;//タップして開いた棚の真ん中にある棚
    [SerializeField] GameObject obj_open_shelf_down;//タップして開いた棚の下にある棚
    [SerializeField] GameObject obj_shelf_root;//開いた棚の表示用オーバーレイ
    

    //DoorImage
    [SerializeField] Sprite image_door_open; //「扉開けた」画像
    [SerializeField] Sprite image_door_close; //「扉閉める」画像

    //LockerImage
    [SerializeField] Sprite image_locker_open; //「ロッカー開けた」画像
    [SerializeField] Sprite image_locker_close; //「ロッカー閉める」画像

    //BossImage
    [SerializeField] Sprite image_boss2; //奥の棚タップ画像

    //itemImage
    [SerializeField] Sprite itemImgKey;//<allow item(key)>
    [SerializeField] Sprite itemImgNet;//<allow item(fishnet)>
    [SerializeField] Sprite itemImgFlower;//<allow item(flower)>
    [SerializeField] Sprite itemImgFlowerVase;//<allow item(vase)>
    int CoinUseCount;

    bool isLocker1Opened;//ロッカーの開いた判定
    bool isKeyDropToDoor;//扉にkeyドロップしたかの判定
    bool isShelfOpened;//棚をタップして開いているか
    bool hasCapturedBee;//蜂を捕まえたかの判定
    bool hasNet;//網を拾ったかの判定
    bool hasFlower;//花を拾ったかの判定
    bool hasFlowerVase;//花瓶をを拾ったかの判定
    bool isSceneChanged;//扉に入ったかの判定


    //扉の判定
    //ロックがかかっていない扉か
    bool canTapDoor;
    bool isDoorOpened;

    [SerializeField] GameObject gameOverlap;

    [SerializeField] ItemManager itemManager;
    [SerializeField] GameObject clearManager;
    [SerializeField] GameObject gameOverManager;


    [SerializeField] SnapScrollRect snapScroll;

    public void Awake()
    {
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            GameObject obj = new GameObject("StageManager");
            obj.AddComponent<StageManager>();
        }
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            manager.GetComponent<ActionManager>().AddAction(
                new ActionManager.ItemDropAction(ItemUseAction));
        }
    }

    public void OnTapKey()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_key.SetActive(false);
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");

    }

    public void OnTapBoss()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_boss.SetActive(false);
        obj_boss4.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1));

    }

    public void OnTapNet()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_net.SetActive(false);
        hasNet = true;
        itemManager.OnTappedItem("item/fishingnet");
        itemManager.getItemPopup("m111_fishing_pop");
    }

    public void OnTapFlower()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_flower.SetActive(false);
        hasFlower = true;
        itemManager.OnTappedItem("item/flower");
        itemManager.getItemPopup("m189_flower3_pop");

    }
    public void OnTapFlowerVase()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_flowerVase.SetActive(false);
        hasFlowerVase = true;
        itemManager.OnTappedItem("item/vase");
        itemManager.getItemPopup("m186_vase1_pop");

    }

    public void OnTapLocker()
    {
        SoundControl.Instance.playSE("s_locker", false);
        if (isLocker1Opened == false)
        {
            obj_locker1.GetComponent<Image>().sprite = image_locker_open;
            isLocker1Opened = true;
            obj_net.SetActive(!hasNet);
        }
        else
        {
            obj_locker1.GetComponent<Image>().sprite = image_locker_close;
            isLocker1Opened = false;
            obj_net.SetActive(false);
        }
    }

    public void OnTapShelfs(int id)
    {
        SoundControl.Instance.playSE("s_open", false);
        //しまってある棚を開く
        if (isShelfOpened == false)
        {
            isShelfOpened = true;
            //オーバーレイを表示する
            obj_shelf_root.SetActive(true);
            if (id == 0)
            {
                obj_open_shelf_up.SetActive(true);
                obj_open_shelf_mid.SetActive(false);
                obj_open_shelf_down.SetActive(false);
            }
            else if (id == 1)
            {
                obj_open_shelf_up.SetActive(false);
                obj_open_shelf_mid.SetActive(true);
                obj_open_shelf_down.SetActive(false);
                obj_flower.SetActive(!hasFlower);
            }
            else if (id == 2)
            {
                obj_open_shelf_up.SetActive(false);
                obj_open_shelf_mid.SetActive(false);
                obj_open_shelf_down.SetActive(true);
                obj_flowerVase.SetActive(!hasFlowerVase);
            }
        }
        else
        {
            isShelfOpened = false;
            obj_open_shelf_up.SetActive(false);
            obj_open_shelf_mid.SetActive(false);
            obj_open_shelf_down.SetActive(false);
            obj_shelf_root.SetActive(false);
        }

    }

    //タップした棚を閉じる
    public void OnTapOpenedShelf()
    {
        SoundControl.Instance.playSE("s_open", false);
        isShelfOpened = false;
        obj_open_shelf_up.SetActive(false);
        obj_open_shelf_mid.SetActive(false);
        obj_open_shelf_down.SetActive(false);
        obj_shelf_root.SetActive(false);

    }


    //道具
    public void OnKeyUse()
    {
        SoundControl.Instance.playSE("s_door_open", false);
        object_door.GetComponent<Image>().sprite = image_door_open;
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }


    //扉
    public void onTapDoor()
    {
        if (canTapDoor == true)
        {
            if (hasCapturedBee == true)
            {
                if (isDoorOpened == false)
                {
                    SoundControl.Instance.playSE("s_door_open", false);
                    object_door.GetComponent<Image>().sprite = image_door_open;
                    isDoorOpened = true;
                }
                else
                {
                    StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, StageManager.Instance.StageNumber));
                }
            }
            else
            {
                StartCoroutine(doPlayerBee());
            }
        }

    }

    //蜂に襲われるときのアニメ
    private IEnumerator doPlayerBee()
    {
        gameOverlap.SetActive(true);
        obj_player_bee1.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        yield return new WaitForSeconds(1f);
        obj_player_bee1.SetActive(false);
        obj_player_bee2.SetActive(true);
        obj_stand_bee.SetActive(false);
        SoundControl.Instance.playSE("s_dead", false);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(4, 1));

    }

    public void onTapLockedDoor()
    {
        if (isKeyDropToDoor == false)
        {
            SoundControl.Instance.playSE("s_dont_open", false);
        }
        else
        {
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(13, StageManager.Instance.StageNumber));
        }
    }

    //網
    public void OnUseNet()
    {
        gameOverlap.SetActive(true);
        deleteItem("item/fishingnet");
        StartCoroutine(doNet());
    }

    //網を使ったあとのアニメ
    private IEnumerator doNet()
    {
        obj_anim17.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        SoundControl.Instance.playSE("s_ex", false);
        yield return new WaitForSeconds(1.1f);
        SoundControl.Instance.playSE("s_dead", false);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(4, 1));


    }


    //花瓶
    public void OnUseVase()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        deleteItem("item/vase");

        obj_stand_vase.SetActive(true);
        gameOverlap.SetActive(false);
    }

    //花
    public void OnUseFlower()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        deleteItem("item/flower");
        StartCoroutine(doFlower());
    }

    //花を挿したあとのアニメ
    private IEnumerator doFlower()
    {
        obj_stand_vase.SetActive(false);
        obj_stand_vase2.SetActive(true);
        yield return new WaitForSeconds(1f);
        obj_stand_bee.SetActive(true);
        yield return new WaitForSeconds(1f);
        obj_boss.SetActive(false);
        obj_boss25.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        yield return new WaitForSeconds(1f);
        obj_boss25.SetActive(false);
        obj_boss26.SetActive(true);
        object_door.GetComponent<Image>().sprite = image_door_open;
        SoundControl.Instance.playSE("s_door_open", false);
        yield return new WaitForSeconds(1f);
        obj_boss26.SetActive(false);
        object_door.GetComponent<Image>().sprite = image_door_close;
        canTapDoor = true;
        gameOverlap.SetActive(false);

    }

    //網+蜂の巣
    public void OnUseNetToBee()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        obj_stand_bee.SetActive(false);
        obj_net2.SetActive(true);
        deleteItem("item/fishingnet");
        hasCapturedBee = true;
        gameOverlap.SetActive(false);
    }

    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
#if UNITY_EDITOR
        Debug.Log(self + " : " + target + " : " + tag + " : " + targetTag);
#endif
        if (tag == "item/key" && target == "Image_door")
        {
            OnKeyUse();
        }
        else if (tag == "item/fishingnet" && target == "obj_bee_hive")
        {
            OnUseNet();
        }
        else if (tag == "item/vase" && target == "obj_stand")
        {
            OnUseVase();
        }
        else if (tag == "item/flower" && target == "obj_stand_vase")
        {
            OnUseFlower();
        }
        else if (tag == "item/fishingnet" && target == "obj_stand_bee")
        {
            OnUseNetToBee();
        }

    }
    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);
    }

    private void ResetItemList()
    {
#if UNITY_EDITOR
        Debug.Log("itemListLength:" + itemManager.itemList.Count);
#endif

        GameObject item = itemManager.item1;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0) item = itemManager.item1;
            if (i == 1) item = itemManager.item2;
            if (i == 2) item = itemManager.item3;
            if (i == 3) item = itemManager.item4;
            if (i == 4) item = itemManager.item5;
            if (item.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                item.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
                item.GetComponent<Image>().sprite = itemImgKey;
                item.tag = "item/key";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/fishingnet")
            {
#if UNITY_EDITOR
                Debug.Log("itemNum:" + i);
#endif

                item.GetComponent<Image>().sprite = itemImgNet;
                item.tag = "item/fishingnet";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/flower")
            {
#if UNITY_EDITOR
                Debug.Log("itemNum:" + i);
#endif
                item.GetComponent<Image>().sprite = itemImgFlower;
                item.tag = "item/flower";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/vase")
            {
#if UNITY_EDITOR
                Debug.Log("itemNum:" + i);
#endif
                item.GetComponent<Image>().sprite = itemImgFlowerVase;
                item.tag = "item/vase";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/coin50")
            {
#if UNITY_EDITOR
                Debug.Log("itemNum:" + i);
#endif
                item.tag = "item/coin50";
                item.SetActive(true);
            }
        }
    }

    //アイテム追加
    private void addItem(string item)
    {
        bool isAdded = false;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (itemManager.itemList[i] != null)
            {
                if (itemManager.itemList[i] == "ITEM_NONE")
                {
                    itemManager.itemList[i] = item;
                    isAdded = true;
                    break;
                }
            }
        }
        if (isAdded == false)
        {
            itemManager.itemList.Add(item);
        }

        ResetItemList();
    }

    //アイテム削除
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
