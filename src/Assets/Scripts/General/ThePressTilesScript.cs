/*
 * Drives one tap tile. disablebutton scores a tap once and may start the game through
 * TheMainScript's static flags. Update ends the game if an unpressed tile's DeathDot drops more
 * than 5 units below the camera, and destroys the tile past 10 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class ThePressTilesScript : MonoBehaviour
{

    public int i;
    bool HasBeenPressed;
    public GameObject DeathDot;
    bool HasEndedTheGame;
    bool HasAddedScore;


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
            // Before the game starts, only tiles with i equal to 0 are made untappable; other
            // tiles keep their setting, and tapping one with i above 0 starts the game.
            if (i == 0)
            {
                GetComponent<Image>().raycastTarget = false;
            }
        }


        if (!HasBeenPressed)
        {
            if (DeathDot.transform.position.y < Camera.main.transform.position.y - 5f && !HasEndedTheGame)
            {
                TheMainScript.isthegameEnd = true;
                GetComponent<Animator>().SetTrigger("Pressed");
                // Set so the end trigger and the animation fire once, even though the position
                // test stays true on later frames.
                HasEndedTheGame = true;

            }
        }

        if (DeathDot.transform.position.y < Camera.main.transform.position.y - 10f)
        {
            Destroy(gameObject);
        }

    }

    public void disablebutton()
    {
        if (!HasAddedScore)
        {
            if (i > 0)
            {
                TheMainScript.HasTheGameStartedAlrd = true;
            }
            TheMainScript.CountingScore += 1;
         
            HasAddedScore = true;


        }
        GetComponent<Button>().interactable = false;
        HasBeenPressed = true;
    }



}
