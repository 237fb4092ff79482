/*
 * Runs a first-time tutorial overlay: if the UITeach preference exists the object deactivates
 * itself, otherwise it highlights controls with a tk2d mask and shows localized tip text. Click
 * advances through stages 1 to 5, each moving the mask and changing the tip, while Stage1 and
 * Stage2 let callers hide or reshow the highlight.
 */
using UnityEngine;

public class UITeach : MonoBehaviour 
{
    public static UITeach Instance;
    public tk2dUIMask mask;
    public GameObject ClickHand;
    public TextMesh Tip;
    public GameObject Col;

    /// <summary>
    /// Click is accepted only while bo_click is true; CanClick sets it one second after enabling or
    /// after each accepted click, so fast repeated clicks are dropped.
    /// </summary>
    bool bo_click;
    int stage = 0;
    void Awake()
    {
        Instance = this;
    }
    void OnEnable () 
    {

        if (PlayerPrefs.HasKey("UITeach"))
        {
            gameObject.SetActive(false);
        }
        else
        {
            Col.SetActive(false);
            ClickHand.SetActive(false);
            Tip.text = LanguageManager.Array[136][LanguageManager.LanguageID];
            Tip.transform.localPosition = new Vector3(0.1f, 0f, -0.01f);
            mask.size = new Vector2(0.21f,0.43f);
            // Build follows each size change so the mask takes on the new size.
            mask.Build();
            mask.transform.localPosition = new Vector3(-0.14f,-0.03f,0.01f);
            Invoke("CanClick",1f );
        }
    }
    void Click()
    {
        if (bo_click)
        {
            bo_click = false;
            Invoke("CanClick",1f );
            stage ++;
            // Stages past 5 match no case, so further clicks change nothing.
            switch (stage)
            {
                case 1:
                    Tip.text = LanguageManager.Array[137][LanguageManager.LanguageID];
                    Tip.transform.localPosition = new Vector3(0.08f, -0.09f, -0.01f);
                    mask.size = new Vector2(0.17f,0.09f);
                    mask.Build();
                    mask.transform.localPosition = new Vector3(0.08f,-0.19f,0.01f);
                    break;
                    
                case 2:
                    Tip.text = LanguageManager.Array[138][LanguageManager.LanguageID];
                    mask.size = new Vector2(0.056f,0.09f);
                    mask.Build();
                    mask.transform.localPosition = new Vector3(0.022f,-0.19f,0.01f);
                    break;
                    
                // Stages 3 and 4 keep stage 2's mask size and only move it.
                case 3:
                    Tip.text = LanguageManager.Array[139][LanguageManager.LanguageID];
                    mask.transform.localPosition = new Vector3(0.08f,-0.19f,0.01f);
                    break;
                    
                case 4:
                    Tip.text = LanguageManager.Array[140][LanguageManager.LanguageID];
                    mask.transform.localPosition = new Vector3(0.138f,-0.19f,0.01f);
                    break;
                    
                // The last stage enables Col, turns off this object's own collider and shows the
                // hand.
                case 5:
                    Col.SetActive(true);
                    collider.enabled = false;
                    ClickHand.SetActive(true);
                    Tip.text = LanguageManager.Array[141][LanguageManager.LanguageID];
                    mask.transform.localPosition = new Vector3(0.022f,-0.19f,0.01f);
                    break;
            }
        }
    }

    public void Stage1()
    {
        // Hides the hand, tip and mask together.
        ClickHand.SetActive(false);
        Tip.text = string.Empty;
        mask.gameObject.SetActive(false);
    }
    public void Stage2()
    {
        ClickHand.SetActive(true);
        mask.gameObject.SetActive(true);

        // Brings the hand and mask back as a small square at the upper left.
        mask.size = new Vector2(0.08f,0.08f);
        mask.Build();
        mask.transform.localPosition = new Vector3(-0.213f,0.228f,0.01f);

    }
    void CanClick()
    {
        bo_click = true;
    }
}
