/*
 * Builds a staircase-shaped board of hex tiles as NGUI children and labels each tile with the next
 * index from HexArrayList. It then paints borders and marks from the player's group and from the
 * capture records in EventAssociation.SiezeList. SetHexGrid runs on enable, and again on the next
 * Update after the static DrawHexGrid flag is set. It clears the old tiles, spawns new ones and
 * collects in enableList the indexes the player's group holds. EnableHex then walks that list and,
 * through the SetAssociationHex adjacency table and the TwoHex to SixHex helpers, turns each
 * neighbor's enable child on or off depending on whether its border already matches the player's
 * group.
 */
using UnityEngine;
using System.Collections.Generic;

public class HexGrid : MonoBehaviour 
{
    /// <summary>
    /// Static so any script can request a rebuild; Update clears it before rebuilding, so one set
    /// causes exactly one SetHexGrid call.
    /// </summary>
    public static bool DrawHexGrid = false;     // 육각형 그리드 다시 그리기
    /// <summary>
    /// When true, radius is treated as the inner-circle radius and converted to the corner radius
    /// in SetHexGrid; only offsetX and offsetY depend on it.
    /// </summary>
    public bool useAsInnerCircleRadius = true;  // 반지름 길이 셋팅 값
    /// <summary>
    /// Tiles in the first row; each later row has one fewer, so row j spawns x - j tiles.
    /// </summary>
    public int x = 5;                           // x축 초기 개수
    /// <summary>
    /// Rows tried; rows at or beyond x spawn nothing, so x = 5, y = 5 gives 5 + 4 + 3 + 2 + 1 = 15
    /// tiles.
    /// </summary>
    public int y = 5;                           // y축 초기 개수
    /// <summary>
    /// SetHexGrid uses this directly as tile spacing in local units, while HexOffset uses the
    /// derived offsetX and offsetY instead.
    /// </summary>
    public float radius = 0.5f;                 // 한 변의 길이

    /// <summary>
    /// The prefab must carry HexData and UIToggle and have children named Toggle, HexLine, Mark and
    /// enable, since the code looks them up by name.
    /// </summary>
    public GameObject spawnThis;                // 육각형 프리팹
    public GameObject parent;                   // 육각형 부모

    /// <summary>
    /// Indexes handed out in spawn order: the first x entries go to row 0, the next x - 1 to row 1,
    /// and so on; the total spawned must stay within its 45 entries.
    /// </summary>
    short[] HexArrayList = { 2, 201, 203, 206, 313, 309, 305, 302, 3, 202, 204, 207, 210, 312, 308, 304, 301, 205, 208, 211, 214, 311, 307, 303, 209, 212, 114, 314, 310, 306, 213, 110, 111, 112, 113, 106, 107, 108, 109, 103, 104, 105, 101, 102, 1 };

    /// <summary>
    /// Centre spacing used by HexOffset; both values are recomputed on every SetHexGrid call, so
    /// HexOffset gives meaningful results only after one has run.
    /// </summary>
    private float offsetX;
    private float offsetY;

    /// <summary>
    /// Tile indexes from which EnableHex spreads neighbor state; cleared at the start of each
    /// SetHexGrid call and may hold repeats.
    /// </summary>
    private List<short> enableList = new List<short>();

    void OnEnable()
    {
        SetHexGrid();
    }
    
    /// <summary>
    /// Polls the static flag each frame, so a rebuild requested from elsewhere happens on this
    /// object's next frame.
    /// </summary>
    void Update () 
    {
        if (DrawHexGrid)
        {
            DrawHexGrid = false;
            SetHexGrid();
        }
    }

    void SetHexGrid() 
    {
        // Object.Destroy is deferred to the end of the frame, so childCount does not shrink during
        // this loop and every old child is visited; they stay under the transform until then.
        enableList.Clear();
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Destroy(this.transform.GetChild(i).gameObject);
        }

        // With the defaults (radius 0.5, inner-circle mode) r = 0.5 / 0.866 ≈ 0.577.
        float r = useAsInnerCircleRadius ? radius / (Mathf.Sqrt(3f) / 2f) : radius;
        // In inner-circle mode r * sqrt(3) is always 2 * radius, here 1.0; offsetY becomes 1.5 *
        // 0.577 ≈ 0.866.
        offsetX = r * Mathf.Sqrt(3f);
        offsetY = r * 1.5f;

        // count equals the current row number j at every use, since it rises by one after each
        // row; index counts tiles spawned so far and picks the next HexArrayList entry.
        int count = 0;
        int index = 0;
        for (int j = 0; j < y; j++)
        {
            // Starting at count drops one tile per row, so row j covers i = j .. x - 1.
            for (int i = count; i < x; i++)
            {
                Vector3 pos;
                // Row 0 sits at (i * radius, 0). Each later row starts half a radius further right
                // and drops by 41 minus radius per row; for example, row 1 with radius 0.5 puts
                // its first tile (i = 1) at (0.25, -40.5).
                if(j == 0)
                    pos = new Vector3(i * radius, j * (radius), 0);
                else
                    pos = new Vector3((i-count) * radius + (radius / 2)*count, j * (radius) - (41)*count, 0);

                // Spawned under parent, while EnableHex and the neighbor helpers scan this
                // object's children, so they see these tiles only when parent is this object.
                Transform hex = NGUITools.AddChild(parent, spawnThis).transform;
                hex.localPosition = pos;
                // Running past the 45 entries of HexArrayList throws IndexOutOfRangeException.
                hex.GetComponent<HexData>().HexIndex = HexArrayList[index];

                // Tiles 1, 2 and 3 lose their Toggle child and UIToggle, so they cannot be
                // toggled.
                if (hex.GetComponent<HexData>().HexIndex == 1 || hex.GetComponent<HexData>().HexIndex == 2 || hex.GetComponent<HexData>().HexIndex == 3)
                {
                    hex.FindChild("Toggle").gameObject.SetActive(false);
                    hex.GetComponent<UIToggle>().enabled = false;
                }
                // Read per tile, so for a Kingdom, Hunter or Devil player the group's numeric
                // value is appended once per spawned tile. EnableHex compares these values with
                // tile indexes, so they take effect only where the enum number equals a spawned
                // index.
                Define.Association_TYPE type = Singleton<WorldData>.Instance.m_playerData.GroupType;
                if (type.Equals(Define.Association_TYPE.Kingdom))
                {
                    enableList.Add((short)type);
                }
                else if (type.Equals(Define.Association_TYPE.Hunter))
                {
                    enableList.Add((short)type);
                }
                else if (type.Equals(Define.Association_TYPE.Devil))
                {
                    enableList.Add((short)type);
                }


                // Tiles 1, 2 and 3 get a yellow outline and their group's Mark sprite; a matching
                // capture record below can hide the Mark again.
                if (HexArrayList[index] == 1)
                {
                    hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Color.yellow;
                    hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();

                    hex.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Main_Kingdom";
                    hex.transform.FindChild("Mark").gameObject.SetActive(true);
                }
                else if (HexArrayList[index] == 2)
                {
                    hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Color.yellow;
                    hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();

                    hex.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Main_Hunter";
                    hex.transform.FindChild("Mark").gameObject.SetActive(true);
                }
                else if (HexArrayList[index] == 3)
                {
                    hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Color.yellow;
                    hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();

                    hex.transform.FindChild("Mark").GetComponent<UISprite>().spriteName = "Main_Devil";
                    hex.transform.FindChild("Mark").gameObject.SetActive(true);
                }

                // Only the first record whose MapNo matches this tile is applied, because of the
                // break after the two switches.
                foreach (DataAssociation data in EventAssociation.SiezeList)
                {
                    if (data.MapNo == HexArrayList[index])
                    {
                        // Outline color by map-number group; unlisted numbers take the default
                        // color. For Sieze 1, 2 or 3 the next switch overwrites this with white,
                        // so these colors remain only for Sieze 0 or other values.
                        switch (data.MapNo)
                        {
                            case 101:
                            case 102:
                            case 201:
                            case 202:
                            case 301:
                            case 302:
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Util.SetColorRGB(254, 243, 200, 255);
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();
                                break;
                            case 103:
                            case 104:
                            case 105:
                            case 203:
                            case 204:
                            case 205:
                            case 303:
                            case 304:
                            case 305:
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Util.SetColorRGB(118, 255, 87, 255);
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();
                                break;
                            case 113:
                            case 213:
                            case 313:
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Util.SetColorRGB(167, 97, 198, 255);
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();
                                break;
                            case 114:
                            case 214:
                            case 314:
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Util.SetColorRGB(254, 0, 215, 255);
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();
                                break;
                            default:
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Util.SetColorRGB(22, 31, 255, 255);
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();
                                break;
                        }

                        // Sieze 0 switches to Default_border without changing color and hides the
                        // Mark. Values 1, 2 and 3 set that group's border in white, hide the Mark
                        // and add the tile to enableList when the player belongs to that group.
                        // Any other value leaves the tile as colored above.
                        switch (data.Sieze)
                        {
                            case 0:
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().spriteName = "Default_border";
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();
                                hex.transform.FindChild("Mark").gameObject.SetActive(false);
                                break;
                            case 1:
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Color.white;
                                // This name must stay identical to SetBorder's case 1, because the
                                // neighbor helpers compare sprite names as strings.
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().spriteName = "Kindom_border";
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();
                                hex.transform.FindChild("Mark").gameObject.SetActive(false);
                                if (Singleton<WorldData>.Instance.m_playerData.GroupType.Equals(Define.Association_TYPE.Kingdom))
                                {
                                    enableList.Add(data.MapNo);
                                }
                                break;
                            case 2:
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Color.white;
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().spriteName = "Hunter_border";
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();
                                hex.transform.FindChild("Mark").gameObject.SetActive(false);
                                if (Singleton<WorldData>.Instance.m_playerData.GroupType.Equals(Define.Association_TYPE.Hunter))
                                {
                                    enableList.Add(data.MapNo);
                                }
                                break;
                            case 3:
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().color = Color.white;
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().spriteName = "Devil_border";
                                hex.transform.FindChild("HexLine").GetComponent<UISprite>().MakePixelPerfect();
                                hex.transform.FindChild("Mark").gameObject.SetActive(false);
                                if (Singleton<WorldData>.Instance.m_playerData.GroupType.Equals(Define.Association_TYPE.Devil))
                                {
                                    enableList.Add(data.MapNo);
                                }
                                break;
                        }
                        break;
                    }
                }
                index++;
            }
            count++;
        }
        // Runs after every tile is spawned and enableList is complete, so neighbor lookups can
        // reach all new tiles.
        EnableHex();
    }

    /// <summary>
    /// Offset-row layout where odd rows shift half a column right; with offsetX 1.0 and offsetY
    /// 0.866, (2, 1) gives (2.5, 0.866) and (2, 2) gives (2.0, 1.732). A negative odd y also takes
    /// the shifted branch, since y % 2 is -1 there.
    /// </summary>
    Vector2 HexOffset(int x, int y)
    {
        Vector2 offset = Vector2.zero;
        if (y % 2 == 0)
        {
            offset.x = x * offsetX;
            offset.y = y * offsetY;
        }
        else
        {
            offset.x = (x + 0.5f) * offsetX;
            offset.y = y * offsetY;
        }
        return offset;
    }

    /// <summary>
    /// Calls SetAssociationHex once per child carrying each listed index, so repeats in enableList
    /// or among children redo the same neighbor update; work grows as list length times child
    /// count.
    /// </summary>
    void EnableHex()
    {
        for (int j = 0; j < enableList.Count; j++ )
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if(this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == enableList[j])
                {
                    SetAssociationHex(enableList[j]);
                }
            }
        }
    }

    /// <summary>
    /// Hand-written adjacency table: maps a tile index to its neighbors and calls the helper with
    /// that many arguments. For example, 104 lists six neighbors, edge tiles such as 103 list four,
    /// and 1, 2 and 3 list two. Indexes without a case do nothing, and the table must be kept in
    /// step with HexArrayList when the layout changes.
    /// </summary>
    void SetAssociationHex(short HexIndex)
    {
        switch (HexIndex)
        {
            case 1:
                TwoHex(101, 102);
                break;
            case 2:
                TwoHex(201, 202);
                break;
            case 3:
                TwoHex(301, 302);
                break;
            case 101:
                ThreeHex(102, 103, 104);
                break;
            case 102:
                ThreeHex(101, 104, 105);
                break;
            case 103:
                FourHex(101, 104, 106, 107);
                break;
            case 104:
                SixHex(101, 102, 103, 105, 107, 108);
                break;
            case 105:
                FourHex(102, 104, 108, 109);
                break;
            case 106:
                FourHex(103, 107, 110, 213);
                break;
            case 107:
                SixHex(103, 104, 106, 108, 110, 111);
                break;
            case 108:
                SixHex(104, 105, 107, 109, 111, 112);
                break;
            case 109:
                FourHex(105, 108, 112, 113);
                break;
            case 213:
                FourHex(106, 110, 209, 212);
                break;
            case 110:
                SixHex(106, 107, 213, 111, 212, 114);
                break;
            case 111:
                SixHex(107, 108, 110, 112, 114, 314);
                break;
            case 112:
                SixHex(108, 109, 111, 113, 314, 310);
                break;
            case 113:
                FourHex(109, 112, 310, 306);
                break;
            case 209:
                FourHex(213, 212, 205, 208);
                break;
            case 212:
                SixHex(213, 110, 209, 114, 208, 211);
                break;
            case 114:
                SixHex(110, 111, 212, 314, 211, 214);
                break;
            case 314:
                SixHex(111, 112, 114, 310, 214, 311);
                break;
            case 310:
                SixHex(112, 113, 314, 306, 311, 307);
                break;
            case 306:
                FourHex(113, 310, 307, 303);
                break;
            case 205:
                FourHex(209, 208, 202, 204);
                break;
            case 208:
                SixHex(209, 212, 205, 211, 204, 207);
                break;
            case 211:
                SixHex(212, 114, 208, 214, 207, 210);
                break;
            case 214:
                SixHex(114, 314, 211, 311, 210, 312);
                break;
            case 311:
                SixHex(314, 310, 214, 307, 312, 308);
                break;
            case 307:
                SixHex(310, 306, 311, 303, 308, 304);
                break;
            case 303:
                FourHex(306, 307, 304, 301);
                break;
            case 202:
                ThreeHex(205, 204, 201);
                break;
            case 204:
                SixHex(205, 208, 202, 201, 203, 207);
                break;
            case 207:
                SixHex(208, 211, 204, 210, 203, 206);
                break;
            case 210:
                SixHex(211, 214, 207, 312, 206, 313);
                break;
            case 312:
                SixHex(214, 311, 210, 308, 313, 309);
                break;
            case 308:
                SixHex(311, 307, 312, 304, 309, 305);
                break;
            case 304:
                SixHex(307, 303, 308, 301, 305, 302);
                break;
            case 301:
                ThreeHex(303, 304, 302);
                break;
            case 201:
                ThreeHex(202, 204, 203);
                break;
            case 203:
                FourHex(201, 204, 207, 206);
                break;
            case 206:
                FourHex(203, 207, 210, 313);
                break;
            case 313:
                FourHex(206, 210, 312, 309);
                break;
            case 309:
                FourHex(313, 312, 308, 305);
                break;
            case 305:
                FourHex(309, 308, 304, 302);
                break;
            case 302:
                ThreeHex(305, 304, 301);
                break;
        }
    }

    /// <summary>
    /// Maps group numbers 1, 2 and 3 to the border sprite names SetHexGrid assigns; any other
    /// number returns string.Empty.
    /// </summary>
    string SetBorder(int groupID)
    {
        string sprite = string.Empty;
        switch (groupID)
        {
            case 1:
                sprite = "Kindom_border";
                break;
            case 2:
                sprite = "Hunter_border";
                break;
            case 3:
                sprite = "Devil_border";
                break;
        }
        return sprite;
    }

    /// <summary>
    /// For each child whose index matches an argument, hides its enable child if the outline
    /// already shows the player's group border and shows it otherwise. The outcome depends only on
    /// that tile's own sprite, so repeated or overlapping calls from EnableHex leave the same
    /// state.
    /// </summary>
    void TwoHex(int n1, int n2)
    {
        // Read once per call; the int cast feeds SetBorder, whose cases cover 1, 2 and 3.
        Define.Association_TYPE type = Singleton<WorldData>.Instance.m_playerData.GroupType;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n1)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n2)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Same per-tile rule as TwoHex, applied to three indexes.
    /// </summary>
    void ThreeHex(int n1, int n2, int n3)
    {
        Define.Association_TYPE type = Singleton<WorldData>.Instance.m_playerData.GroupType;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n1)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n2)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n3)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Same per-tile rule as TwoHex, applied to four indexes.
    /// </summary>
    void FourHex(int n1, int n2, int n3, int n4)
    {
        Define.Association_TYPE type = Singleton<WorldData>.Instance.m_playerData.GroupType;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n1)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n2)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n3)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n4)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Same per-tile rule as TwoHex, applied to six indexes; used for inner tiles with a full ring
    /// of neighbors.
    /// </summary>
    void SixHex(int n1, int n2, int n3, int n4, int n5, int n6)
    {
        Define.Association_TYPE type = Singleton<WorldData>.Instance.m_playerData.GroupType;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n1)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n2)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n3)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n4)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n5)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
            if (this.transform.GetChild(i).GetComponent<HexData>()._HexIndex == n6)
            {
                if (this.transform.GetChild(i).transform.FindChild("HexLine").GetComponent<UISprite>().spriteName == SetBorder((int)type))
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(false);
                }
                else
                {
                    this.transform.GetChild(i).transform.FindChild("enable").gameObject.SetActive(true);
                }
            }
        }
    }
}
