/*
 * Simulates a strip of water as 150 spring columns and draws it as a mesh of quads spanning twice
 * the screen width. FixedUpdate steps each column's spring and then spreads height differences to
 * its neighbours. Update rebuilds vertex positions from column heights, scrolls texture
 * coordinates with the frog's speed and kicks a random column about once a second. Other code
 * reads the surface through GetWaveAngle and GetHeightDiff, pushes it down with Splash and scrolls
 * it sideways with Displace, all with x measured from the strip's centre. GetWaveAngle,
 * GetHeightDiff and Splash just return until Start has filled the column list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Water : MonoBehaviour
{
    public IngameTheme.eIngameThemeType themeType;

    /// <summary>
    /// One column of water, whose Height is driven toward TargetHeight through Speed.
    /// </summary>
    public class WaterColumn
    {
        public float TargetHeight;
        public float Height;
        public float Speed;

        public WaterColumn(float height, float targetHeight, float speed, int columnCount, int index)
        {
            Height = height;
            TargetHeight = targetHeight;
            Speed = speed;
        }
        /// <summary>
        /// With tension 1, dampening 1, Height 200, target 220 and Speed 0, Speed becomes 20 and
        /// Height 220; the result is always held within 80% to 120% of the target, which is 176 to
        /// 264 for 220.
        /// </summary>
        public void Update(float dampening, float tension)
        {
            float x = TargetHeight - Height;
            Speed += tension * x - Speed * dampening;
            Height += Speed;
            Height = Mathf.Clamp(Height, TargetHeight * 0.8f, TargetHeight * 1.2f);
        }
    }

    private float Scale;
    /// <summary>
    /// Pushes toward the left and right neighbour, filled in the first pass of FixedUpdate and
    /// added to heights in the second.
    /// </summary>
    private float[] lDeltas;
    private float[] rDeltas;
    private float screenLeft;
    private float screenBottom;
    private Frog froggy;

    /// <summary>
    /// Rest height of every column; screenBottom is its negative, so a column at rest puts the
    /// surface at y 0.
    /// </summary>
    static public float Height = 220.0f;
    static private int ColumnCount = 150;

    private List<WaterColumn> columns = new List<WaterColumn>();
    private MeshFilter mf;

    public float Tension = 1.0f;
    public float Dampening = 1.0f;
    public float Spread = 10.0f;
    /// <summary>
    /// Four vertices and six triangle indices per quad, sized for one quad per column.
    /// </summary>
    Vector3[] verts = new Vector3[4 * ColumnCount];
    int[] tri = new int[6 * ColumnCount];
    Vector2[] uv = new Vector2[4 * ColumnCount];
    Vector3[] normals = new Vector3[4 * ColumnCount];
    private float uv_offset = 0f;
	private int nVertices;
    /// <summary>
    /// Triangles, normals and the vertical texture coordinate are written only on the first Update.
    /// </summary>
    private bool isFirstDraw = true;
    private float lastRandomSplashTime = 0f;
    /// <summary>
    /// Sideways travel not yet turned into a whole column shift; Displace leaves it below Scale.
    /// </summary>
    private float displaceAmount = 0f;

    void Awake()
    {
        lDeltas = new float[ColumnCount];
        rDeltas = new float[ColumnCount];

        mf = GetComponent<MeshFilter>();
        if (mf !=null)
        {
            mf.sharedMesh = new Mesh();
        }
    }

    void Start()
    {
        froggy = Gamelogic.Instance.Froggy;

        screenLeft = -GfxSettings.Instance().GetScreenWidth()*2f/2f;
        screenBottom = -Height;

        // Column spacing: with a screen width of 480, Scale is 960 / 149, about 6.44 units.
        Scale = (GfxSettings.Instance().GetScreenWidth()*2f) / (ColumnCount - 1);

        for (int i = 0; i < ColumnCount; i++)
        {
            columns.Add(new WaterColumn(Height, Height, 0f, ColumnCount, i));
        }

    }

    void FixedUpdate()
    {
        foreach (WaterColumn w in columns)
        {
            w.Update(Dampening, Tension);
        }

        // All deltas come from the heights left by the spring step, and heights change only in the
        // next loop, so column order does not bias the spread; speeds are nudged here directly.
        for (int i = 0; i < ColumnCount; i++)
        {
            if (i > 0)
            {
                lDeltas[i] = Spread * (columns[i].Height - columns[i - 1].Height);
                columns[i - 1].Speed += lDeltas[i];
            }
            if (i < ColumnCount - 1)
            {
                rDeltas[i] = Spread * (columns[i].Height - columns[i + 1].Height);
                columns[i + 1].Speed += rDeltas[i];
            }
        }

        for (int i = 0; i < ColumnCount; i++)
        {
            if (i > 0)
                columns[i - 1].Height += lDeltas[i];
            if (i < ColumnCount - 1)
                columns[i + 1].Height += rDeltas[i];
        }
    }

    void Update()
    {
        if (mf == null || froggy==null)
        {
            return;
        }

        uv_offset += froggy.GetSpeed()*0.01f * Time.deltaTime;
        float u_extra = Time.timeSinceLevelLoad * 0.005f;

        nVertices = 0;
        
        // Builds one quad between columns i-1 and i, from the surface down to screenBottom.
        for (int i = 1; i < ColumnCount; i++)
        {
            verts[nVertices++] = new Vector3(screenLeft + (i - 1) * Scale, screenBottom + columns[i - 1].Height, 0);
            verts[nVertices++] = new Vector3(screenLeft + i * Scale, screenBottom + columns[i].Height, 0);
            verts[nVertices++] = new Vector3(screenLeft + i * Scale, screenBottom, 0);
            verts[nVertices++] = new Vector3(screenLeft + (i - 1) * Scale, screenBottom, 0);

            // Fractional part of the column position plus a slow time drift, doubled so the
            // texture repeats twice across the strip.
            float uv_x1 = (float)i / (float)ColumnCount + u_extra;
            uv_x1 = uv_x1 - (int)uv_x1;
            float uv_x2 = (float)(i + 1) / (float)ColumnCount + u_extra;
            uv_x2 = uv_x2 - (int)uv_x2;

            uv_x1 *= 2;
            uv_x2 *= 2;

            // At i 149 with no drift, uv_x1 is about 1.987 and uv_x2 wraps to 0, so uv_x1 becomes
            // 0 and the quad does not stretch back across the whole texture.
            if (uv_x1 > uv_x2) uv_x1 = 0f;

            // Vertical texture coordinate of the top edge, capped at 1 when the column rises above
            // rest height.
            float height_fraction = Mathf.Min(columns[i].Height / Height, 1f);

            // The quad between columns i-1 and i sits in slot i-1, where its vertices were written.
            int quad = i - 1;
            if (isFirstDraw)
            {
                tri[quad*6] = quad * 4;
                tri[quad*6 + 1] = quad * 4 + 1;
                tri[quad*6 + 2] = quad * 4 + 2;
                tri[quad*6 + 3] = quad * 4;
                tri[quad*6 + 4] = quad * 4 + 2;
                tri[quad*6 + 5] = quad * 4 + 3;

                normals[quad * 4] = normals[quad * 4 + 1] = normals[quad * 4 + 2] = normals[quad * 4 + 3] = Vector3.back;

                uv[quad * 4] = new Vector2(uv_x1+uv_offset, height_fraction);
                uv[quad * 4 + 1] = new Vector2(uv_x2+uv_offset, height_fraction);
                uv[quad * 4 + 2] = new Vector2(uv_x2+uv_offset, 0);
                uv[quad * 4 + 3] = new Vector2(uv_x1+uv_offset, 0);
            }
            else
            {
                // Later frames rewrite only x; the v values from the first draw stay.
                uv[quad * 4].x = uv_x1+uv_offset;
                uv[quad * 4 + 1].x = uv_x2+uv_offset;
                uv[quad * 4 + 2].x = uv_x2+uv_offset;
                uv[quad * 4 + 3].x = uv_x1+uv_offset;
            }

        }

        // Vertices are set before triangles so the first triangle list refers only to vertices the
        // mesh already has.
        mf.sharedMesh.vertices = verts;
        mf.sharedMesh.uv = uv;

        if (isFirstDraw)
        {
            mf.sharedMesh.triangles = tri;
            mf.sharedMesh.normals = normals;

            isFirstDraw = false;
        }
        
        //ripple effect
        lastRandomSplashTime += Time.deltaTime;
        if (lastRandomSplashTime > 1f)
        {
            //do random splash
            lastRandomSplashTime = 0f;
           // Kicks one random column with a speed in -2..2 so the surface keeps moving.
           columns[UnityEngine.Random.Range(0, columns.Count)].Speed = UnityEngine.Random.Range(-2.0f, 2.0f);
        }
    }

    /// <summary>
    /// Returns four times the height step from the column on the left to the one under x; at the
    /// left edge a column is compared with itself, giving 0. With Scale 6.44, x 0 gives hit about
    /// 483 and index 75.
    /// </summary>
    public float GetWaveAngle(float xPositionFromCenter)
    {
        if (columns.Count == 0) 
            return 0f;
        float hit = ColumnCount*Scale * 0.5f + xPositionFromCenter;
        int index = (int)Mathf.Clamp(hit/Scale,0f,ColumnCount-1);
        float heightDiff = columns[index].Height - columns[Mathf.Max(0,index-1)].Height;
        float angle = heightDiff*4;
        return angle;
    }

    public float GetHeightDiff(float xPositionFromCenter)
    {
        if (columns.Count == 0) 
            return 0f;
        float hit = ColumnCount*Scale * 0.5f + xPositionFromCenter;
        int index = (int)Mathf.Clamp(hit/Scale,0f,ColumnCount-1);

        index = Mathf.Max(0, Mathf.Min(ColumnCount - 1, index));

        // Positive when the column stands above its rest height, negative below.
        return columns[index].Height - columns[index].TargetHeight;
    }

    public void Displace(float amount)
    {
        // Each call adds a tenth of amount, limited to 2..10; with Scale 6.44 and amount 50, two
        // calls reach 10, shift one column and leave about 3.56.
        displaceAmount += Mathf.Clamp(amount*0.1f, 2.0f, 10.0f);

        if (displaceAmount >= Scale)
        {
            int moveCount = (int)(displaceAmount / Scale);
            for (int i = 0; i < moveCount; i++)
            {
                // The leftmost column is recycled at the right end with a random height and speed,
                // so the surface moves left.
                WaterColumn write = columns[0];
                write.Speed = UnityEngine.Random.Range(-0.5f, 0.5f);
                write.Height = UnityEngine.Random.Range(Height*0.8f, Height*1.2f);
                write.TargetHeight = Height;
                columns.RemoveAt(0);
                columns.Insert(ColumnCount - 1, write);
                displaceAmount -= Scale;
            }

        }
        
    }

    public void Splash(float xPositionFromCenter, float speed)
    {
        if (speed > 70.0f) speed = 70.0f;// This is a bit hard-coded amount to keep the splash from being too crazy as there are cases whe the splash speed can reach infinity

        float hit = ColumnCount*Scale * 0.5f + xPositionFromCenter;
        Splash((int)Mathf.Clamp(hit/Scale,0f,ColumnCount-1), speed);
    }

    /// <summary>
    /// Sets a downward speed of 15% of the input on columns from index-2 up to, not including,
    /// index+2; speed 70 at index 75 gives Speed -10.5 on columns 73 to 76.
    /// </summary>
    public void Splash(int index, float speed)
    {
        if (columns.Count == 0)
            return;

        speed *= 0.15f;
        for (int i = Mathf.Max(0, index - 2); i < Mathf.Min(ColumnCount - 1, index + 2); i++)
        {
            columns[i].Speed = -speed;
        }
    }
}
