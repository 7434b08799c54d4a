// Stand-in for 2D Toolkit (tk2d) sprites, camera and sprite collection: state only, nothing is drawn.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    Color mColor = Color.white;
    public Color color { get { return mColor; } set { mColor = value; } }
    public int spriteId { get; set; }
    /// Stand-in only: the untrimmed sprite size the host gives (tk2d reads it from the sprite collection).
    public Vector3 size = new Vector3(1, 1, 0);
    public Bounds GetUntrimmedBounds() { return new Bounds(Vector3.zero, size); }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite { }

public class tk2dCamera : MonoBehaviour
{
    public Vector2 forceResolution = new Vector2(960, 640);
}

public class tk2dSpriteCollectionData : MonoBehaviour { }
