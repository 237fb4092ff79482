/*
 * Second tutorial overlay that hides itself once the UITeach preference exists, and otherwise
 * starts with its own collider off, Col and the hand shown, and a two-line tip over a mask
 * highlight. Stage1 and Stage2 change the highlight; Stage2 re-enables the collider and schedules
 * CanClick, and a following Click moves the highlight once more and clears the tip.
 */
using UnityEngine;

public class UITeach2 : MonoBehaviour 
{
    public static UITeach2 Instance;

    public tk2dUIMask mask;
    public GameObject ClickHand;
    public TextMesh Tip;
    public GameObject Col;
    
    /// <summary>
    /// Starts false and is set only by CanClick, which only Stage2 and Click schedule, so Click
    /// does nothing until Stage2 has run and one second has passed.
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
            collider.enabled = false;
            Col.SetActive(true);
            ClickHand.SetActive(true);
            Tip.text = LanguageManager.Array[142][LanguageManager.LanguageID] +"\n"+  LanguageManager.Array[143][LanguageManager.LanguageID];
            Tip.transform.localPosition = new Vector3(0.0735f, -0.029f, -0.01f);
            mask.size = new Vector2(0.083f,0.072f);
            mask.Build();
            mask.transform.localPosition = new Vector3(0.079f,-0.119f,0.01f);
        }      
    }
    void Click()
    {
        if (bo_click)
        {
            bo_click = false;
            Invoke("CanClick",1f );
            stage ++;
            // Only stage 1 has an effect; later clicks change nothing.
            switch (stage)
            {
                case 1:
                    // Returns to the collider-off, hand-shown state of OnEnable, with a new mask
                    // target.
                    collider.enabled = false;
                    Col.SetActive(true);
                    ClickHand.SetActive(true);
                    Tip.text = string.Empty;
                    mask.size = new Vector2(0.081f,0.06f);
                    mask.Build();
                    mask.transform.localPosition = new Vector3(-0.0782f,-0.11f,0.01f);
                    break;
            }
        }
    }
    public void Stage1()
    {
        Tip.text = LanguageManager.Array[144][LanguageManager.LanguageID];
        Tip.transform.localPosition = new Vector3(0f, 0.19f, -0.01f);
        mask.size = new Vector2(0.46f,0.24f);
        mask.Build();
        mask.transform.localPosition = new Vector3(0f, 0.037f,0.01f);
    }
    public void Stage2()
    {
        collider.enabled = true;
        Col.SetActive(false);
        ClickHand.SetActive(false);
        Tip.text = LanguageManager.Array[145][LanguageManager.LanguageID];
        Tip.transform.localPosition = new Vector3(0f, -0.1f, -0.01f);
        mask.size = new Vector2(0.64f,0.06f);
        mask.Build();
        mask.transform.localPosition = new Vector3(0f,-0.183f,0.01f);
        Invoke("CanClick",1f );
    }
    void CanClick()
    {
        bo_click = true;
    }
}
