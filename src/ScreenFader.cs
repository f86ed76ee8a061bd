using UnityEngine;

public class ScreenFader : MonoBehaviour
{
    public static ScreenFader instance;
    // Texture to use for fading
    public Texture2D FadingTexture;

    // Fading speed (range)
    [Range(0f, 5f)]
    public float FadingSpeed = 0.8f;

    // Current alpha value
    private float alpha = 1f;

    // Depth (Order in Hierarchy, in this example)
    private int Depth = -1000;

    // Direction of fading
    // -1 = fade to visible(0), 1 = fade to black(1)
    private int FadingDirection = -1;
    private void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Runs on every GUI event and moves alpha by FadingSpeed times deltaTime once a frame, on the
    /// repaint, then draws the texture over the whole screen.
    /// </summary>
    void OnGUI()
    {
        // Fade out/in
        if (Event.current.type == EventType.Repaint)
            alpha += FadingDirection * FadingSpeed * Time.deltaTime;
        // Keeps alpha within 0..1, so reversing direction starts the fade at once with no
        // overshoot to undo.
        alpha = Mathf.Clamp01(alpha);

        // Change GUI color
        Color guiColor = GUI.color;
        GUI.color = new Color(guiColor.r, GUI.color.g, GUI.color.b, alpha);

        // Order in Heirarchy
        GUI.depth = Depth;
        // Draw texture
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), FadingTexture);
    }

    /// <summary>
    /// 1 fades to black and -1 fades back to visible, continuing from the current alpha.
    /// </summary>
    public void sceneLoaded(int direction)
    {
        FadingDirection = direction;
    }
}
