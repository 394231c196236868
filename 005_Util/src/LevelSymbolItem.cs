/*
 * Draws one level node on the level map from a ModelLevelSimpleMessage: its number, a light or
 * dark body material depending on whether the level is open, lit stars for those earned, and a
 * guide particle on the next level to challenge. bindMessage stores the message and redraws. Flush
 * can be called again later, but a message must be bound first. Hovering scales the node up and
 * leaving resets it.
 */
using UnityEngine;

public class LevelSymbolItem : MonoBehaviour
{
    public SpriteRenderer[] stars;
    public TextMesh num;
    public SkinnedMeshRenderer body;

    public Sprite lightSprite;
    public Sprite darkSprite;

    public Material lightBody;
    public Material darkBody;

    public GameObject guidParticle;

    ModelLevelSimpleMessage message = null;

    public void bindMessage(ModelLevelSimpleMessage msg)
    {
        message = msg;
        Flush();
    }

    public void Flush()
    {
        num.text = message.id + "";

        Material[] materials = body.materials;
        for (int i = 0; i < materials.Length; i++)
        {
            if (message.isOpen)
            {
                materials[i] = lightBody;
            }
            else
            {
                materials[i] = darkBody;
                body.material = darkBody;
            }

        }
        body.materials = materials;

        // With no stars earned, every star sprite is hidden. Otherwise all are shown and the first
        // starNumber are lit: for example, 2 stars with 3 slots gives light, light, dark.
        if (message.starNumber > 0)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(true);
                if (i < message.starNumber)
                {
                    stars[i].sprite = lightSprite;
                }
                else
                {
                    stars[i].sprite = darkSprite;
                }
            }

        }
        else {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].gameObject.SetActive(false);

            }

        }

        if (message.id == ModelLevelCompleteManager.instance.NextChallengeLevel())
        {

            guidParticle.SetActive(true);
        }
        else
        {
            guidParticle.SetActive(false);
        }
    }



    public void OnClickButton()
    {
        ModelLevelManager.instance.CurLevelID = message.id;
        ModelLevelShowMessage message1 = ModelLevelManager.instance.getLevelShowMessage();

    }

    void OnMouseEnter()
    {
        transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
    }

    void OnMouseExit()
    {
        transform.localScale = new Vector3(1, 1, 1);
    }


}
