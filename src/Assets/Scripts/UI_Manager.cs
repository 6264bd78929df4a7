/*
 * Keeps running score and intruder counts, rewriting its two assigned texts after every change;
 * points are added as given, even zero or negative.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Manager : MonoBehaviour
{
    [SerializeField]
    private Text _scoreText;
    [SerializeField]
    private Text _intruderText;

    private int score = 0;
    private int intruders = 0;

    public void AddScore(int points) {
        score += points;
        _scoreText.text = "Score: " + score;
    }

    public void IntruderEnter() {
        intruders += 1;
        _intruderText.text = "Intruders: " + intruders;
    }
}
