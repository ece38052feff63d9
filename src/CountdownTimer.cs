/*
 * Counts a match clock down each frame while the game is unfinished, shows it as minutes and
 * seconds on a label, plays a one-time scale-and-sound cue at ten seconds, and ends the game at
 * zero.
 */
using UnityEngine;

public class CountdownTimer : MonoBehaviour
{

    // Use this for initialization
    public float currentTime = 1120;
    private UILabel label;
    private GameManager gameManager;
    public AudioClip CountDownSound;
    public float AudioVolume ;
    private bool playingEffect;

    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        label = GetComponent<UILabel>();
    }

    // Update is called once per frame
    void Update()
    {
        if (gameManager.GameFinished)
            return;
        currentTime -= Time.deltaTime;

        // Example: 75.4 seconds gives minutes "01" and seconds "15", shown as 01:15.
        string minutes = Mathf.Floor(currentTime / 60).ToString("00");
        string seconds = Mathf.Floor(currentTime % 60).ToString("00");

        string text = string.Format("{0:0}:{1:00}", minutes, seconds);

        if ((int)currentTime == 10 && !playingEffect)
        {
            LastTenSecondsEffect();
        }
        // Returns before the label update, so the last shown value stays on screen once time runs
        // out.
        if (currentTime <= 0)
        {
            gameManager.FinishGame();
            return;
        }
        label.text = text;
    }

    private void LastTenSecondsEffect()
    {
        playingEffect = true;
        GetComponent<TweenScale>().Play(true);
        NGUITools.PlaySound(CountDownSound, AudioVolume, false);
    }
}
