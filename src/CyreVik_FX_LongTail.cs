/*
 * Draws a ribbon trail behind the object it sits on. Start clones the object to act as the tail's
 * renderer, strips the mesh from the original, and schedules Create to add a vertex pair at the
 * current position 60 times a second. Each pair forms a quad with the previous one and the whole
 * mesh is rebuilt on each call. After TailLong seconds setKey switches on trimming, so the oldest
 * pair is dropped for each new one and the length stays fixed. Between calls Update drifts the
 * stored vertices along the wind direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class CyreVik_FX_LongTail : MonoBehaviour {
    float TailWidth = 0.05f;
    public Vector3 Orientations = new Vector3(1, 1, 1);
    /// <summary>
    /// Create runs every 1 / TailSubdivision seconds; with 60 that is about every 0.0167 s.
    /// </summary>
    private int TailSubdivision = 60;
    /// <summary>
    /// Seconds until trimming starts. Since Create first runs at 0.5 s, the tail grows for about
    /// 1.5 s, or about 90 pairs, before its length is held.
    /// </summary>
    private float TailLong = 2;
    public bool Wind_Key = true;
    Vector3 Wind = new Vector3(0, 0, -1);
    bool key = false;
    /// <summary>
    /// Vertices are stored as world positions in pairs: even indices lie on the +Orientations side,
    /// odd indices on the -Orientations side.
    /// </summary>
    List<Vector3> vertices = new List<Vector3>();
    List<Vector2> uv = new List<Vector2>();
    List<int> triangles = new List<int>();
    Mesh TempMesh;
    GameObject TailOBJ;
    Vector3 NowPos;
    Vector3 randA;
    Vector3 randB;
    void Start() {
        // The clone sits at the origin with identity rotation, the frame in which the world-space
        // vertices below are given. The script is removed from it so that only the original builds
        // the tail.
        TailOBJ = Instantiate(gameObject, Vector3.zero, Quaternion.identity);
        TailOBJ.name = "Tail";
        Destroy(TailOBJ.GetComponent<CyreVik_FX_LongTail>());

        Destroy(gameObject.GetComponent<MeshFilter>());
        Destroy(gameObject.GetComponent<MeshRenderer>());

        TempMesh = new Mesh();

        NowPos = gameObject.transform.position;
        // The first pair comes from here and the next from the first Create, so the first quad has
        // all four vertices it needs. With the defaults each vertex lies 0.025 units from the
        // centre along the normalised (1,1,1) diagonal.
        vertices.Add(NowPos + Vector3.Normalize(Orientations) * TailWidth * 0.5f);
        vertices.Add(NowPos + Vector3.Normalize(-Orientations) * TailWidth * 0.5f);
        Invoke("setKey", TailLong);
        InvokeRepeating("Create", 0.5f, 1f / TailSubdivision);
    }

    void Update() {
        if (Wind_Key) {
            Vector3 Wind2 = Wind;
            if (GameMainData.Instance != null) {
                Wind2 = Wind * GameMainData.Instance.SceneMoveSpeed;
            }
            for (int i = 0; i < vertices.Count; i++) {
                // This moves only the stored list; the drift shows in the mesh at the next Create.
                vertices[i] += Wind2 * Time.deltaTime;
            }
        }
    }

    private void OnDestroy() {
        // The clone is a separate object, so it must be destroyed here or it would stay in the
        // scene after the source is gone.
        Destroy(TailOBJ);
    }

    void Create() {
        if (key) {
            // Vertices are trimmed and the last quad's indices are dropped, since the same quad is
            // added again below for the new pair.
            vertices.RemoveAt(0);   //移除最旧的 直到显示长度一致
            vertices.RemoveAt(0);
            triangles.RemoveRange(triangles.Count - 6, 6);
        }
        NowPos = gameObject.transform.position;
        vertices.Add(NowPos + Vector3.Normalize(Orientations) * TailWidth * 0.5f);
        vertices.Add(NowPos + Vector3.Normalize(-Orientations) * TailWidth * 0.5f);
        // The new quad joins the previous pair (count-4, count-3) to the new pair (count-2,
        // count-1) as two triangles.
        triangles.Add(vertices.Count - 4);
        triangles.Add(vertices.Count - 3);
        triangles.Add(vertices.Count - 2);

        triangles.Add(vertices.Count - 3);
        triangles.Add(vertices.Count - 1);
        triangles.Add(vertices.Count - 2);


        // u runs from 1 at the oldest pair toward 0 at the newest: with 4 vertices, i = 0, 1, 2, 3
        // give 1, 0.75, 0.5, 0.25. v is 0 on the even side and 1 on the odd side.
        uv.Clear();
        for (int i = 0; i < vertices.Count; i++) {
            if (i % 2 == 0) {
                uv.Add(new Vector2((float)(vertices.Count - i) / (float)vertices.Count, 0));
            }
            else {
                uv.Add(new Vector2((float)(vertices.Count - i) / (float)vertices.Count, 1));
            }
        }
        // Clear comes before vertices and vertices before triangles, because Unity rejects
        // triangle indices beyond the current vertex count; uv is set afterwards with a count that
        // matches.
        TempMesh.Clear();
        TempMesh.name = "LongTail";
        TempMesh.vertices = vertices.ToArray();
        TempMesh.triangles = triangles.ToArray();
        TempMesh.RecalculateBounds();
        TempMesh.RecalculateNormals();
        TempMesh.uv = uv.ToArray();
        TailOBJ.GetComponent<MeshFilter>().mesh = TempMesh;
    }

    void setKey() {
        // Called once, by the single Invoke in Start, so key only ever goes from false to true.
        key = !key;
    }

}
