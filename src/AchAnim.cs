/*
 * Plays the on-screen badge animation for one unlocked achievement, driven entirely from OnGUI.
 * Achievements.Unlock instantiates the prefab and calls SetVals before Start runs. SetVals sets
 * the badge image, the sizes and a queue slot taken from the shared Achievements.curCount. OnGUI
 * then steps through growing, holding with a caption, sliding and shrinking into the slot, and a
 * final hold. After that the object destroys itself, and OnDestroy releases the slot.
 */
using UnityEngine;

public class AchAnim : MonoBehaviour 
{
    private Texture2D texture;
    private string text;
    private byte index;
    
    private float curOffset;
    private Rect pos;
    
    private int curSize;
    private float lastStepTime;
    /// <summary>
    /// Phases: 0 grows the badge, 1 holds it with the caption, 2 slides it to its slot, 3 parks it
    /// until destruction.
    /// </summary>
    private sbyte step = 0;
    private int MaxSize;
    private int MinSize;
    private float StepTime;
    private int stepDelay;
    private int curCount;
    private float startDelay;
    private GUIStyle textStyle;
    
    public void SetVals(byte i, string desc)
    {
        index = i;
        text = desc;
        texture = (Texture2D)Resources.Load("Images/Badge" + index); 
        
        // Sizes are fractions of the screen height at call time; for example, a screen 720 pixels
        // high gives MaxSize 240 and MinSize 72.
        MaxSize = Mathf.FloorToInt(Screen.height / 3);
        MinSize = Mathf.FloorToInt(Screen.height / 10);
        
        StepTime = Achievements.StepTime;
        stepDelay = Achievements.stepDelay;
        
        // Unlock increments curCount before calling here, so the first concurrent badge gets slot
        // 0 and no delay, while the third gets slot 2 and starts 1.4 seconds later (0.7 × 2).
        curCount = Achievements.curCount - 1;
        if(curCount > 0)
        {
            startDelay = Time.time + 0.7f * curCount;
        }
    }
    
    void Start()
    {        
        pos = new Rect(0f, 0f, 0f, 0f);
        step = 0;
        
        Font textFont = Resources.Load("Fonts/Achievement") as Font;
        textStyle = new GUIStyle();
        textStyle.font = textFont;
        textStyle.alignment = TextAnchor.UpperCenter;
        textStyle.normal.textColor = Color.red;
    }
    
    void OnGUI()
    {
        GUI.depth = 0;
        
        // don't show anim if we still on delay
        if(startDelay > Time.time)
            return;
        
        // Zero marks "not started", so the hold timer counts from the first call after the start
        // delay, growth included.
        if(lastStepTime == 0)
            lastStepTime = Time.time;
        
        if(step==0)
        {
            if(curSize < MaxSize)
            {
                // Grows per OnGUI call, not per second; with MaxSize 240 it adds 20 each call and
                // reaches 240 after 12 calls.
                curSize += MaxSize / 12;
            }
            else
                step = 1;
            
            pos = new Rect(Screen.width / 2 - curSize / 2,
                           Screen.height / 2 - curSize / 2,
                           curSize, curSize);
        }
        
        else if(step==1)
        {
            if(Time.time - lastStepTime < stepDelay)
            {
                pos = new Rect(Screen.width / 2 - curSize / 2,
                           Screen.height / 2 - curSize / 2,
                           curSize, curSize);
                
                GUI.Label(new Rect(0, pos.y + curSize, Screen.width, 50), text, textStyle);
            }
            else
                step = 2;
        }
        
        else if(step==2)
        {
            if(lastStepTime + StepTime <= Time.time)
            {
                lastStepTime = Time.time;
                if(curOffset >= 1f)
                {
                    step = 3;
                }
                else
                {
                    // Each tick moves 5% of the way, so the slide takes about 20 ticks. Shrinking
                    // stops once curSize is at or below MinSize and can end under it: 240 minus 9
                    // per tick stops at 69 for MinSize 72.
                    curOffset += 0.05f;
                    if (curSize > MinSize)
                        curSize -= MaxSize / 25;
                    // The target is this badge's slot along the top: slots are MinSize plus 10
                    // pixels apart, starting 80 in, so slot 2 with MinSize 72 lands at x 244.
                    Vector2 offsetPos = Vector2.Lerp(new Vector2(Screen.width / 2 - curSize / 2,
                                                                Screen.height / 2 - curSize / 2),
                                                new Vector2(10 * curCount + MinSize * curCount + 80, 10f),
                                                curOffset);
                
                    pos = new Rect(offsetPos.x,
                                   offsetPos.y,
                                   curSize, curSize);
                }
            }
        }
        
        else if(step==3)
        {
            pos = new Rect(10 * curCount + MinSize * curCount + 80,
                       10,
                       MinSize, MinSize);
            
            // lastStepTime still holds the final slide tick, so the parked badge stays twice
            // stepDelay after arriving.
            if(Time.time - lastStepTime > stepDelay * 2)
            {
                Destroy(this.gameObject);
            }
        }
        
        GUI.DrawTexture(pos, texture);
    }
    
    /// <summary>
    /// Badges still on screen keep the slots they were given; only later ones start lower.
    /// </summary>
    void OnDestroy()
    {
        // decreace number of visible achievements on exit
        Achievements.curCount--;
    }
}
