using UnityEngine;
using UnityEngine.UI;

public class ThePressTilesScript : MonoBehaviour
{

    public int i;
    bool HasBeenPressed;
    public GameObject DeathDot;
    bool usethisonce;
    bool usethisonce2;


    void Start()
    {

    }


    void Update()
    {

        if (TheMainScript.HasTheGameStartedAlrd == true)
        {
            GetComponent<Image>().raycastTarget = true;
        }
        else
        {
            if (i == 0)
            {
                GetComponent<Image>().raycastTarget = false;
            }
        }


        if (!HasBeenPressed)
        {
            if (DeathDot.transform.position.y < Camera.main.transform.position.y - 5f && !usethisonce)
            {
                TheMainScript.isthegameEnd = true;
                GetComponent<Animator>().SetTrigger("Pressed");
                usethisonce = true;

            }
        }

        if (DeathDot.transform.position.y < Camera.main.transform.position.y - 10f)
        {
            Destroy(gameObject);
        }

    }

    public void disablebutton()
    {
        if (!usethisonce2)
        {
            if (i > 0)
            {
                TheMainScript.HasTheGameStartedAlrd = true;
            }
            TheMainScript.CountingScore += 1;
         
            usethisonce2 = true;


        }
        GetComponent<Button>().interactable = false;
        HasBeenPressed = true;
    }



}
