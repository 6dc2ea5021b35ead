/*
 * Init places this RectTransform over one player's share of a split screen. It copies the size of
 * the parent ScoreFlash rect, centers its anchors and pivot, then picks an offset and scale from
 * the player count and index. Two players stack top and bottom. With three, player 0 takes the top
 * and players 1 and 2 share the bottom halves. Four players use quadrants.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class IndicatorResizer : MonoBehaviour
{

    public int m_nomHumans = 0;
    public int m_humanIndex = 0;

    /// <summary>
    /// The default 0.9 scale remains for player counts other than 2 to 4, and width stays 0.9 in
    /// the two-player layout.
    /// </summary>
    float width = 0.9f;
    float height = 0.9f;
    RectTransform rectTransform;
    /// <summary>
    /// The offsets are public and are not reset in init, so layouts that never set offsetX keep the
    /// existing value.
    /// </summary>
    public float offsetX = 0;
    public float offsetY = 0;
    public Camera m_Camera;
    public Canvas canvas;
    float HalfVal = 0.5f;
    float ScreenWidth = 800;
    float ScreenHeight = 600;

    // Use this for initialization
    void Start()
    {

    }

    public void init(int nomHumans, int humanIndex, Camera camera)
    {
        m_nomHumans = nomHumans;
        m_humanIndex = humanIndex;

        m_Camera = camera;
        canvas = gameObject.GetComponentInParent<Canvas>();

        // Needs a ScoreFlash ancestor with a RectTransform; without one, the next line throws.
        ScoreFlash scoreFlash = gameObject.GetComponentInParent<ScoreFlash>();
        RectTransform flashRect = scoreFlash.gameObject.GetComponent<RectTransform>();

        ScreenWidth = flashRect.sizeDelta.x;
        ScreenHeight = flashRect.sizeDelta.y;

        rectTransform = gameObject.GetComponent<RectTransform>();

        // Centered anchors and pivot make anchoredPosition measure from the parent's center, which
        // the quarter-size offsets depend on.
        rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
        rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        rectTransform.pivot = new Vector2(0.5f, 0.5f);

        rectTransform.sizeDelta = new Vector2(ScreenWidth, ScreenHeight);

        if (m_nomHumans == 2)
        {
            if (m_humanIndex == 0)
            {
                // For a height of 600, offsetY is 150, the center of the top half. A scale of 0.5
                // then gives 300 units of height.
                offsetY = ScreenHeight * 0.25f;
                height = HalfVal;
            }

            if (m_humanIndex == 1)
            {
                offsetY = -(ScreenHeight * 0.25f);
                height = HalfVal;
            }
        }

        if (m_nomHumans == 3)
        {
            if (m_humanIndex == 0)
            {
                offsetY = ScreenHeight * 0.25f;
                height = HalfVal;
            }
            if (m_humanIndex == 1)
            {
                // For 800 by 600, the offset is (-200, -150), which centers this player in the
                // bottom-left quarter.
                offsetX = -(ScreenWidth * 0.25f);
                offsetY = -(ScreenHeight * 0.25f);
                width = HalfVal;
                height = HalfVal;
            }
            if (m_humanIndex == 2)
            {
                offsetX = (ScreenWidth * 0.25f);
                offsetY = -(ScreenHeight * 0.25f);
                width = HalfVal;
                height = HalfVal;
            }
        }

        if (m_nomHumans == 4)
        {
            if (m_humanIndex == 0)
            {
                offsetX = -(ScreenWidth * 0.25f);
                offsetY = (ScreenHeight * 0.25f);
                width = HalfVal;
                height = HalfVal;
            }

            if (m_humanIndex == 1)
            {
                offsetX = (ScreenWidth * 0.25f);
                offsetY = (ScreenHeight * 0.25f);
                width = HalfVal;
                height = HalfVal;
            }

            if (m_humanIndex == 2)
            {
                offsetX = -(ScreenWidth * 0.25f);
                offsetY = -(ScreenHeight * 0.25f);
                width = HalfVal;
                height = HalfVal;
            }
            if (m_humanIndex == 3)
            {
                offsetX = (ScreenWidth * 0.25f);
                offsetY = -(ScreenHeight * 0.25f);
                width = HalfVal;
                height = HalfVal;
            }
        }

        if (rectTransform)
        {
            rectTransform.anchoredPosition = new Vector3(offsetX, offsetY, 0);
        }

        // Shrinking by scale rather than sizeDelta also shrinks every child indicator in the same
        // proportion.
        transform.localScale = new Vector3(width, height, 1);
    }
}
