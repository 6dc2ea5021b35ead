/*
 * Draws a marker for each player returned by Game, except the one this camera's SmoothFollow is
 * tracking. The player list is refreshed every 0.3 seconds in CustomUpdate and read each frame in
 * OnGUI. Players inside the central area of the viewport get ArrowTexture at their projected
 * screen position. Players outside it get an edge arrow from ArrowTextures: 0 for bottom, 1 for
 * top, 2 for left and 3 for right, so that array needs at least four entries.
 */
using UnityEngine;




public class DrawGui : MonoBehaviour {

    Camera[] Cameras;
    Camera m_Camera;

    public Texture ArrowTexture;
    public Texture[] ArrowTextures;


    public Vector3 Offset = Vector3.zero;

    /// <summary>
    /// Taken from the camera's pixel size once in Start and not updated afterwards.
    /// </summary>
    Vector2 ScreenSize = Vector2.zero;
    Game m_Game;
    
    ReticleState[] Players;
    SmoothFollow sm;
    public bool isOutOfScreen = false;
    public Vector2 TextureSize;

	// Use this for initialization
	
    public float clampBorderSize = 0.05f;
    void Start()
    {
        m_Game = FindObjectOfType(typeof(Game)) as Game;

        // The first call is not delayed, but Players stays null until it runs, which OnGUI checks
        // for.
        InvokeRepeating("CustomUpdate", 0, 0.3f);
        m_Camera = GetComponent<Camera>();
        sm = GetComponent<SmoothFollow>();
        ScreenSize = new Vector2(m_Camera.pixelWidth, m_Camera.pixelHeight);
        Debug.Log(ScreenSize.x);
    }

    void CustomUpdate()
    {
        Players = m_Game.GetPlayers(); 
    }

    

    void DrawGuiTextures()
    { 
            
    }
    bool isDraw = false;
    void OnGUI()
    {
        if (Players == null) 
        {
            return;
        }
        foreach (ReticleState p in Players)
        {
            // Viewport x and y run from 0 to 1 across the view, and z is the depth in front of the
            // camera; a z of 0 or less means the player is behind it.
            Vector3 Sp = m_Camera.WorldToViewportPoint(p.transform.position);
            Vector3 Vec = m_Camera.ViewportToScreenPoint(Sp);

            Vector2 pos = Vector2.zero;
            pos.x = Vec.x + Offset.x;
            // Screen y counts from the bottom but GUI y counts from the top, so it is flipped. For
            // example, with Screen.height 1080, Vec.y 800 and Offset.y 0, pos.y is 280.
            pos.y = Screen.height - (Vec.y - Offset.y);

            if (p.transform != sm.getTarget())
            {


                // The hard-coded 5% margins decide whether a player is on screen; clampBorderSize
                // plays no part in this test.
                if (Sp.x > 0.05f && Sp.x < 0.95f  &&
                    Sp.y > 0.05f && Sp.y < 0.95f   &&
                    Sp.z > 0)
                {
                    isOutOfScreen = false;
                    GUI.DrawTexture(new Rect(pos.x, pos.y, TextureSize.x, TextureSize.y),
                        ArrowTexture, ScaleMode.StretchToFill, true);

                    
                }
                else
                {
                    // Corners are handled unevenly. Any point with y above 0.95 takes the top
                    // arrow whatever its x, while a bottom corner or a point behind the camera
                    // inside the band matches no side and draws nothing.
                    isOutOfScreen = true;
                    isDraw = false;
                    Debug.Log(Sp);
                    // LEFT
                    if (Sp.x < 0.05f && Sp.y > 0.05f && Sp.y < 0.95f)
                    {
                        
                        pos.x = Mathf.Clamp(pos.x, clampBorderSize, ScreenSize.x + ScreenSize.x * clampBorderSize);
                        GUI.DrawTexture(new Rect(pos.x, pos.y, TextureSize.x, TextureSize.y),
                            ArrowTextures[2], ScaleMode.StretchToFill, true);
                        isDraw = true;
                        
                    }
                    // RIGHT
                    if (Sp.x > 0.95f && Sp.y > 0.05f && Sp.y < 0.95f)
                    {
                        
                       
                        pos.x = Mathf.Clamp(pos.x, clampBorderSize, ScreenSize.x - ScreenSize.x * clampBorderSize);
                        GUI.DrawTexture(new Rect(pos.x, pos.y, TextureSize.x, TextureSize.y),
                            ArrowTextures[3], ScaleMode.StretchToFill, true);
                        isDraw = true;
                    }
                    // DOWN
                    if (Sp.y < 0.05f && Sp.x > 0.05f && Sp.x < 0.95f)
                    {
                        
                        // With a ScreenSize.y of 1080, the bottom arrow's y is kept between 0 and
                        // 1026.
                        pos.y = Mathf.Clamp(pos.y, 0, ScreenSize.y - ScreenSize.y * clampBorderSize);
                        GUI.DrawTexture(new Rect(pos.x,pos.y, TextureSize.x, TextureSize.y),
                            ArrowTextures[0], ScaleMode.StretchToFill, true);
                        isDraw = true;            
                    }

                    // TOP
                    if (Sp.y > 0.95f)
                    {
                       
                        // GUI y grows downward, so the top border is the first 5% of the height.
                        pos.y = Mathf.Clamp(pos.y, 0, ScreenSize.y * clampBorderSize);
                        
                       
                        
                        GUI.DrawTexture(new Rect(pos.x, pos.y, TextureSize.x, TextureSize.y),
                           ArrowTextures[1], ScaleMode.StretchToFill, true);
                        isDraw = true;
                        
                         
                    }
                    
                }


            }

        }

    }
}
