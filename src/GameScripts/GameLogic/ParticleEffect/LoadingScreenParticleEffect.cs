/*
 * Holds small visual components driven by the game's events. One moves its renderer to the "Top"
 * sorting layer on Start. Three GameLogic classes attach a Camera Filter Pack filter to the main
 * camera when the player character is introduced, and destroy that filter when the player dies.
 * Rainbow sets the filter's position fields after adding it, and Old adds its filter with the
 * defaults. PixelatedEffect also runs a coroutine that raises the shared pixel value over three
 * seconds of unpaused play.
 */
using UnityEngine;

namespace Assets.Scripts.GameScripts.GameLogic.ParticleEffect
{
    public class LoadingScreenParticleEffect : MonoBehaviour
    {
        void Start()
        {
            // Assumes a Renderer on the same object, because the property is set on the
            // GetComponent result without a check.
            GetComponent<Renderer>().sortingLayerName = "Top";
        }

    }
}

public class Rainbow : Assets.Scripts.GameScripts.GameLogic.GameLogic
{
    [Assets.Scripts.Attributes.GameEvent(Assets.Scripts.Constants.GameEvent.OnPlayerCharacterDie)]
    public void RemoveRainbow()
    {
        Object.Destroy(Camera.main.gameObject.GetComponent<CameraFilterPack_Vision_Rainbow>());
    }

    [Assets.Scripts.Attributes.GameEvent(Assets.Scripts.Constants.GameEvent.OnPlayerCharacterIntroduced)]
    public void StartRainbow()
    {
        var effect = Camera.main.gameObject.AddComponent<CameraFilterPack_Vision_Rainbow>();
        effect.PosX = 0.5f;
        effect.PosY = 1;
    }
}
public class Old : Assets.Scripts.GameScripts.GameLogic.GameLogic
{
    [Assets.Scripts.Attributes.GameEvent(Assets.Scripts.Constants.GameEvent.OnPlayerCharacterDie)]
    public void RemoveOldMovie()
    {
        Object.Destroy(Camera.main.gameObject.GetComponent<CameraFilterPack_TV_Old_Movie>());
    }

    [Assets.Scripts.Attributes.GameEvent(Assets.Scripts.Constants.GameEvent.OnPlayerCharacterIntroduced)]
    public void StartOldMovie()
    {
        Camera.main.gameObject.AddComponent<CameraFilterPack_TV_Old_Movie>();
    }
}

public class PixelatedEffect : Assets.Scripts.GameScripts.GameLogic.GameLogic
{
    protected override void Initialize()
    {
    }

    protected override void Deinitialize()
    {
    }

    [Assets.Scripts.Attributes.GameEvent(Assets.Scripts.Constants.GameEvent.OnPlayerCharacterDie)]
    public void OnPlayerCharacterDie()
    {
        Destroy(Camera.main.gameObject.GetComponent<CameraFilterPack_Pixel_Pixelisation>());
    }

    [Assets.Scripts.Attributes.GameEvent(Assets.Scripts.Constants.GameEvent.OnPlayerCharacterIntroduced)]
    public void StartPixelation()
    {
        StartCoroutine(Pixelate());
    }

    private System.Collections.IEnumerator Pixelate()
    {
        // The filter is added once per run, and the loop below then counts three seconds of
        // unpaused time.
        Camera.main.gameObject.AddComponent<CameraFilterPack_Pixel_Pixelisation>();
        var timer = 3f;
        while (timer > 0)
        {
            // While the game is paused, neither the timer nor the pixel value moves, so only
            // unpaused frames count: a 2 s pause stretches the effect to about 5 s of real time.
            if (!Assets.Scripts.Managers.GameManager.GameIsPaused)
            {
                timer -= Time.deltaTime;
                // ChangePixel is a static member, so every instance of the filter shares this
                // increase and this coroutine never resets it. Over a full run it grows by about
                // 3.
                CameraFilterPack_Pixel_Pixelisation.ChangePixel += Time.deltaTime;
            }
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
}
