using UnityEngine;
using System.Collections;
using DG.Tweening;

/// <summary>
/// Whether the path runs across (zigzag) or along (spiral) at a tile. The way home reads it to
/// tell which key raises the tile.
/// </summary>
[System.Serializable]
public class TileInfo
{
    public bool isWidth;
}

/// <summary>
/// One map of the track. Its children are its tiles in path order; the inspector sets what each
/// tile holds, where the path turns and the map's extent.
/// </summary>
public class MapManager : MonoBehaviour
{
    public TILETYPE[] typeTile; //타일마다 종류
    public TileInfo[] tileInfo;
    public int[] turnTile; //회전하는 타일 인덱스
    public int width; //맵의 너비와 높이
    public int height;
    public int stageNum; //1~5단계

    public Transform[] tile;
    public int tileNum;

    bool isTutorial;
    bool[] isSeed;

    void Awake()
    {
        // Read from the children, so that a clone made by Instantiate holds its own tiles.
        tileNum = transform.childCount;
        tile = new Transform[tileNum];
        for (int i = 0; i < tileNum; i++)
        {
            tile[i] = transform.GetChild(i);
        }
        isSeed = new bool[tileNum];
    }

    //빈 모래에 씨앗 심기
    public void EmptyToSeed(int i)
    {
        if (typeTile[i] == TILETYPE.NOTHING && !isSeed[i])
        {
            isSeed[i] = true;
            // On the tutorial map the seeds wait for TransTree.
            if (!isTutorial)
            {
                StartCoroutine(GrowTree(i));
            }
        }
    }

    IEnumerator GrowTree(int i)
    {
        yield return new WaitForSeconds(1.0f);
        SeedToTree(i);
    }

    void SeedToTree(int i)
    {
        isSeed[i] = false;
        typeTile[i] = TILETYPE.TREE;
    }

    public void IsTutorialToTrue()
    {
        isTutorial = true;
    }

    //심은 씨앗을 한꺼번에 나무로
    public void TransTree()
    {
        for (int i = 0; i < tileNum; i++)
        {
            if (isSeed[i])
            {
                SeedToTree(i);
            }
        }
    }

    //나무 수확
    public void GainTree(int i)
    {
        typeTile[i] = TILETYPE.AFTERTREE;
    }

    /// <summary>
    /// Draws the kind of the tree harvested on tile i among the four kinds of this map's stage.
    /// Returns it while the tree book does not hold it yet, else -1.
    /// </summary>
    public int DecideTree(int i)
    {
        int treeType = (stageNum - 1) * 4 + Random.Range(0, 4);
        if (DataManager.getInstance.treeBook[treeType] == 0)
        {
            return treeType;
        }
        return -1;
    }

    //타일 올리기, 되돌리기, 떨어뜨리기 (speed가 클수록 빠르게)
    public void ExpressTile(int i, float speed)
    {
        tile[i].DOLocalMoveY(0.3f, 1.0f / speed);
    }

    public void UnexpressTile(int i, float speed)
    {
        tile[i].DOLocalMoveY(0.0f, 1.0f / speed);
    }

    public void UnexpressTileGoing(int i, float speed)
    {
        UnexpressTile(i, speed);
    }

    public void DownTile(int i, float speed)
    {
        tile[i].DOLocalMoveY(-10.0f, 1.0f / speed);
    }
}
