/*
 * Mirrors the water mesh into this object's own mesh every frame and places it at the given height
 * and z -500.
 */
using UnityEngine;

public class WaterSunlight : MonoBehaviour
{
    public MeshFilter waterMf;

    MeshFilter mf;
    public float height;
    // Use this for initialization
    void Start()
    {
        mf = GetComponent<MeshFilter>();
    }

    // Update is called once per frame
    void Update()
    {
        if (mf.sharedMesh == null)
        {
            mf.sharedMesh = new Mesh();
        }
        mf.sharedMesh.vertices = waterMf.sharedMesh.vertices;
        mf.sharedMesh.uv = waterMf.sharedMesh.uv;
        // Triangles and normals are copied once, when the source has them and after the vertices,
        // so their indices always point at existing vertices.
        if (mf.sharedMesh.triangles.Length == 0 && waterMf.sharedMesh.triangles.Length > 0)
        {
            mf.sharedMesh.triangles = waterMf.sharedMesh.triangles;
            mf.sharedMesh.normals = waterMf.sharedMesh.normals;
        }
        transform.localPosition = new Vector3(0, height, -500f);
    }
}
