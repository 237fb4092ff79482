/*
 * Each instance is one magic-slot indicator whose index comes from its GameObject name. Once a
 * second, and on every CheckMagic event while enabled, Check compares that index with the main
 * player's MagicMax and MagicNum. It then tweens the slot's scale to 0.2 or 0.5 and slides it
 * along local x, or hides it when the index is above MagicMax.
 */
using UnityEngine;

public class MagicM : MonoBehaviour
{
    int num;
    private ParticleSystem ps;
    float CheckTime;
    float targetX;
    void Awake()
    {
        // The object name must parse as an integer, or Awake throws.
        num = int.Parse(name);
        ps = GetComponent<ParticleSystem>();
    }

    void OnEnable()
    {
        // Starting from zero scale makes the next Check play the particles as the slot grows.
        transform.localScale = Vector3.zero;
        transform.SetLocalPositionX(0);
        GameEventManager.CheckMagic += Check;
    }

    void OnDisable()
    {
        GameEventManager.CheckMagic -= Check;
    }

    void Update()
    {
        if (CheckTime < 1)
        {
            CheckTime += Time.deltaTime;
        }
        else
        {
            Check();
        }
    }

    void Check()
    {
        CheckTime = 0;

        if (num <= GameData.MainPlayer.MagicMax)
        {
            iTween.Stop(gameObject);
            // With MagicMax 3 and MagicNum 2: slot 1 gives 3 > 2, so it is small; slots 2 and 3
            // give 2 and 1, so they are full.
            if (GameData.MainPlayer.MagicMax - num + 1 > GameData.MainPlayer.MagicNum)
            {
                iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.2f, 0.2f, 1), "time", 0.2f, "easetype", iTween.EaseType.linear));

            }
            else
            {
                if (transform.localScale.x != 0.5f)
                {
                    // Particles play only when the slot grows from nothing, not when it goes from
                    // 0.2 to 0.5.
                    if (transform.localScale.x == 0 )
                    {
                        ps.Play();
                    }
                    iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 1), "time", 0.2f, "easetype", iTween.EaseType.linear));
                }

            }

            // With MagicMax 3, slot 1 moves to x 0.6 and slot 3 to x 0.
            targetX = (GameData.MainPlayer.MagicMax - num) * 0.3f;
            if (transform.localPosition.x != targetX)
            {
                iTween.MoveTo(gameObject, iTween.Hash("x", targetX, "time", 0.2f, "easetype", iTween.EaseType.linear, "islocal", true));
            }

        }
        else
        {
            transform.localScale = Vector3.zero;
        }
    }
}
