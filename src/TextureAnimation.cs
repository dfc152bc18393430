using UnityEngine;

// Class for animing UI element with list of sprites
public class TextureAnimation : MonoBehaviour
{
    private Sprite[] animation;
    /// <summary>
    /// Seconds per frame, set by PlayAnim as total duration divided by frame count: 2 seconds over
    /// 4 sprites gives 0.5.
    /// </summary>
    private float dist_second;
    private int count;
    private bool play;
    private bool loop = true;
    private bool finish;

    private float time_elapsed;

    void Start()
    {

    }

    void Update()
    {
        if (play && !finish)
        {
            time_elapsed += Time.deltaTime;
            if (dist_second < time_elapsed)
            {
                count++;
                // If not loop and reach animation end than set "finish" to true
                if (!loop && count == animation.Length)
                {
                    finish = true;
                }
                // A one-time run ends with count wrapped to 0, so the first sprite is shown again
                // when finish becomes true.
                count %= animation.Length;
                this.GetComponent<UnityEngine.UI.Image>().sprite = animation[count];
                // Leftover time is dropped rather than carried over, so at most one frame advances
                // per Update.
                time_elapsed = 0;
            }
        }
        else
        {
            // While stopped or finished, elapsed time stays at 0.
            time_elapsed = 0;
        }
    }

    // Set all sprites 
    public void SetTexure(Sprite[] array)
    {
        animation = new Sprite[array.Length];
        animation = array;
        // The array must hold at least one sprite.
        this.GetComponent<UnityEngine.UI.Image>().sprite = animation[0];
    }

    // Play animation, set time of animation length, and set loop if animation will be loop or no
    public void PlayAnim(float anim_second, bool anim_loop = true)
    {
        // Reset sprite
        this.GetComponent<UnityEngine.UI.Image>().sprite = animation[0];
        // Set delay to change sprite
        dist_second = anim_second / animation.Length;
        // Start animation
        play = true;
        loop = anim_loop;
        // Reset counter to 0
        count = 0;
        time_elapsed = 0;
        finish = false;
        Debug.Log("ANIM_DIST: " + dist_second);
    }
    // Stop animation
    public void StopAnim()
    {
        play = false;
    }
    // Return finish status
    public bool IsFinished()
    {
        return (finish);
    }
}
