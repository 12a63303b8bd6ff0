/* Stand-in for the CameraFilterPack camera effects: empty components on the camera; nothing is drawn. */
using UnityEngine;

public class CameraFilterPack_FX_Drunk2 : MonoBehaviour
{
}

public class CameraFilterPack_Vision_Rainbow : MonoBehaviour
{
    public float PosX;
    public float PosY;
}

public class CameraFilterPack_TV_Old_Movie : MonoBehaviour
{
}

public class CameraFilterPack_Pixel_Pixelisation : MonoBehaviour
{
    public static float ChangePixel;
}
