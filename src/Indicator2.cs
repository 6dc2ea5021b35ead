using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Creates the three indicator images once, then moves them every frame to follow this object's
/// transform. An indicator is hidden by moving it to offScreen, never by disabling it.
/// </summary>
public class Indicator2 : MonoBehaviour
{
    public Canvas canvas;
    public Camera m_Camera; //The camera used to calculate the indicator position
    public Image TargetSprite; // Prefab for the Image that gets placed ON the target
    public Image OnScreenSprite; //Prefab for the Image that gets placed when the target is ON screen but not exactly ON the target
    public Image OffScreenSprite; //Prefab for the Image that gets placed when the Target is OFF screen
    public bool displayOffscreen;
    private Vector3 offScreen = new Vector3(-100, -100, 0);//the Offscreen position, needed to hide and show the indicators

    private Vector3 screenCenter;
    private Image targetSprite;// The entity that holds all the information about the Target Sprite
    private Image onSprite; //The entity that holds all the information about the On Sprite
    private Image offSprite;//The entity that holds all the information about the Off Sprite
    Rect centerRect; // The Rectangle in the center of the screen, if the target is into the rectangle then it should display the On Target indicator. Otherwise it should display the On Screen indicator.
    private RectTransform CanvasRect;

    void Start()
    {
        screenCenter = new Vector3(m_Camera.pixelWidth, m_Camera.pixelHeight, 0) * 0.5f;
        // Spawned at offScreen so nothing shows before the first Update places them.
        targetSprite = Instantiate(TargetSprite, offScreen, Quaternion.identity) as Image;
        onSprite = Instantiate(OnScreenSprite, offScreen, Quaternion.identity) as Image;
        offSprite = Instantiate(OffScreenSprite, offScreen, Quaternion.identity) as Image;
        targetSprite.rectTransform.parent = canvas.transform;
        onSprite.rectTransform.parent = canvas.transform;
        offSprite.rectTransform.parent = canvas.transform;
        // Centre quarter of the screen: at 1920x1080 this is a 960x540 rectangle starting at
        // (480,270).
        centerRect.width = m_Camera.pixelWidth / 2;
        centerRect.height = m_Camera.pixelHeight / 2;
        centerRect.position = new Vector2(screenCenter.x - centerRect.width / 2, screenCenter.y - centerRect.height / 2);
        CanvasRect = canvas.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        PlaceIndicators();
    }

    /// <summary>
    /// Calculates the position of te 3 possible indicators
    /// </summary>
    void PlaceIndicators()
    {
        Vector3 screenpos =
            m_Camera.WorldToViewportPoint(transform.position); //This give the distance from the bottom left corner of the screen, .5 .5 means the entity is in the middle of the screen
        // Turns viewport (0..1) into an offset from the canvas middle. With a canvas of 1100x500,
        // (0.5,0.5) gives (0,0) and (1,1) gives (550,250).
        Vector2 position = new Vector2(screenpos.x * CanvasRect.sizeDelta.x - CanvasRect.sizeDelta.x * 0.5f, (screenpos.y * CanvasRect.sizeDelta.y) - CanvasRect.sizeDelta.y * 0.5f);

        Vector3 pixelpos = new Vector3(screenpos.x * m_Camera.pixelWidth, screenpos.y * m_Camera.pixelHeight, screenpos.z);

        // z > 0 means the object is in front of the camera. Anything behind it goes to the
        // offscreen branch.
        if (screenpos.z > 0f && screenpos.x < 1 &&
           screenpos.x > 0 && screenpos.y < 1 && screenpos.y > 0)//if the position is on screen then it's not offscreen.
        {
            //hide the offscreen sprite
            offSprite.rectTransform.position = offScreen;
            if (centerRect.Contains(pixelpos))//if the position is in the center of the screen
            {
                // Show the target sprite
                targetSprite.rectTransform.position = new Vector3(position.x, position.y, 0);
                // Hide the On Screen sprite
                onSprite.rectTransform.position = offScreen;
            }
            else
            {
                //Show the On Screen sprite
                onSprite.color = Color.green;
                onSprite.rectTransform.position = new Vector3(position.x, position.y, 0);
                // Hide the Target sprite
                targetSprite.rectTransform.position = offScreen;
            }
        }
        else
        {
            //show the offscreen sprite, and place it accordingly
            if (displayOffscreen)
                PlaceOffscreen(pixelpos);
            //Hide the OnScreen sprite
            onSprite.rectTransform.position = offScreen;
            // Hide the Target Sprite
            targetSprite.rectTransform.position = offScreen;
        }
    }

	/// <summary>
	/// Computes the position and deals with putting the offscreem indicator on the edge of the screen looking at the target.
	/// </summary>
	/// <param name="screenpos">Screen.</param>
	void PlaceOffscreen(Vector3 screenpos)
    {
        // Store the values that need to change
        float xPosition = screenpos.x;
        float yPosition = screenpos.y;
        // Keeps the indicator 20 pixels inside the edge it is clamped to.
        float offsetSize = 20f;
        float rotation = 0f;

        // Only the left and right checks change this colour, so an object off only the top or
        // bottom keeps magenta.
        Color c = Color.magenta; //We use this color to check if the entity is disapearing from one side of the screen

        if (screenpos.z < 0)//if the entity is behind the camera
        {
            // Negating all three components also makes z positive, so a point behind the camera is
            // treated as mirrored in front of it.
            screenpos = -screenpos;
        }

        //This next 4 if-statements computes the position of the Offscreen Indicator based on screen space.
        if (screenpos.x > m_Camera.pixelWidth) //If the Entity is off the right part of the screen
        {
            c = Color.green;
            rotation = 90f;
            xPosition = m_Camera.pixelWidth - offsetSize;
        }
        if (screenpos.x < 0)// Off the left part of the screen
        {
            c = Color.blue;
            rotation = -90f;
            xPosition = 0 + offsetSize;
        }
        if (screenpos.y > m_Camera.pixelHeight) //Off the top part of the screen
        {
            rotation = 180f;
            yPosition = m_Camera.pixelHeight - offsetSize;
        }
        if (screenpos.y < 0) //Off the bottom part of the screen
        {
            yPosition = 0 + offsetSize;
        }

        //create a new vector3 with the xPos and yPos as obtained above.
        Vector3 screenPosition = new Vector3(xPosition, yPosition, 0);

        offSprite.rectTransform.position = screenPosition;
        offSprite.rectTransform.anchorMin = screenpos;
        offSprite.rectTransform.anchorMax = screenpos;
        offSprite.rectTransform.rotation = Quaternion.Euler(new Vector3(0, 0, rotation));
        offSprite.color = c;
    }



    Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
    {
        //Vector position (percentage from 0 to 1) considering camera size.
        //For example (0,0) is lower left, middle is (0.5,0.5)
        Vector2 temp = camera.WorldToViewportPoint(position);

        //Calculate position considering our percentage, using our canvas size
        //So if canvas size is (1100,500), and percentage is (0.5,0.5), current value will be (550,250)
        temp.x *= canvas.sizeDelta.x;
        temp.y *= canvas.sizeDelta.y;

        //The result is ready, but, this result is correct if canvas recttransform pivot is 0,0 - left lower corner.
        //But in reality its middle (0.5,0.5) by default, so we remove the amount considering cavnas rectransform pivot.
        //We could multiply with constant 0.5, but we will actually read the value, so if custom rect transform is passed(with custom pivot) , 
        //returned value will still be correct.

        temp.x -= canvas.sizeDelta.x * canvas.pivot.x;
        // With pivot (0.5,0.5), size (1100,500) and viewport (0.25,1), the result is (-275,250).
        temp.y -= canvas.sizeDelta.y * canvas.pivot.y;

        return temp;
    }
}
