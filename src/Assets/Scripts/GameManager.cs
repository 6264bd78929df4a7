/*
 * Freezes game time and shows "Game Over" on its assigned text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private Text _gameOverText;

    public void GameOver() {
        Time.timeScale = 0f;
        _gameOverText.text = "Game Over";
    }
}
