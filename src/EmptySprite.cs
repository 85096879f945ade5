/*
 * Lazily builds one 1×1 white sprite on the first Get call and returns that same sprite on later
 * calls, rebuilding it only if it has been destroyed.
 */
using UnityEngine;

public static class EmptySprite
{
    private static Sprite instance;
    public static Sprite Get()
    {
        if (instance == null)
        {
            instance = OnePixelWhiteSprite();
        }
        return instance;
    }

    private static Sprite OnePixelWhiteSprite()
    {
        var tex = new Texture2D(1, 1);
        tex.SetPixel(0, 0, Color.white);
        tex.Apply();
        return Sprite.Create(tex, new Rect(0, 0, 1, 1), Vector2.zero);
    }
}
