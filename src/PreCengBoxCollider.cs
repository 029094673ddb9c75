/*
 * A clickable collider for one layer of the cube stack: SetCeng places it at that layer's height,
 * and a click tells the game panel to show that layer.
 */
using UnityEngine;

public class PreCengBoxCollider : MonoBehaviour {
    public BoxCollider boxCollider;
    [HideInInspector]
    public int ceng;

    void Start () {

	}
	
	void Update () {
		
	}

    public void SetCeng(int ceng)
    {
        this.ceng = ceng;
        // Cubes are stored 25 per layer, so layer 2 takes its height from cube 50.
        PreCubeItem firstCube = GameManager.gameManagerInsta.gamePanel.cubeItemList[ceng * 25];
        transform.position = new Vector3(0, firstCube.transform.position.y, 0);

        transform.localScale = new Vector3(5.5f, 1, 5.5f);
    }

    /// <summary>
    /// 点击该层，切换到该层
    /// </summary>
    void OnMouseDown()
    {
        GameManager.gameManagerInsta.gamePanel.ShowCeng(ceng);
    }
}
