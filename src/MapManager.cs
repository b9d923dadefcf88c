/*
 * Loads a tile map through the TMELoader on the same GameObject during Awake, then answers floor
 * queries by reading that map's floor layer.
 */
using UnityEngine;

public class MapManager : MonoBehaviour {

    private TMELoader tmeLoader = null;

    // Scaleの設定
    private float pivotX = .5f;  // ワールドの原点がマップチップ内の座標比率Ｘ
    private float pivotY = .5f;  // ワールドの原点がマップチップ内の座標比率Ｙ

    ///レイヤーの名前で判定
    enum LayerNames : int {
        wall = 0, // レイヤー１_タイルの名前
        floor = 1, // レイヤー２_タイルの名前
    }

    public bool isFloor(int destx, int desty)
    {
        // Layer index 1 is the floor layer, and a tile value of 0 means no floor. tmeLoader is
        // assigned only in Awake, so this call needs Awake to have run first.
        int tipval = tmeLoader.GetMapTip((int)LayerNames.floor, destx, desty);
        //床ではないという判定
        if (tipval == 0)
        {
            return false;
        } else return true;
    }


	void Awake () {
		
        //TMELoaderコンポーネントを取得
        this.tmeLoader = this.gameObject.GetComponent<TMELoader>();

        //マップデータ(TSXファイル)をロード
        tmeLoader.Loader( "Levels/map");

    }

	// Use this for initialization
	void Start () {
		
	}

    void CreateLevel()
    {

     
    }

	
}
