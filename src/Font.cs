/*
 * Draws a digit string into a row of UI images: ResetNumbers hides every image, then WriteNumber
 * gives the i-th image the sprite for the i-th digit and makes it opaque white.
 */
using UnityEngine;
using UnityEngine.UI;

public class Font : MonoBehaviour {
    public Image[] numbers;
    public Sprite[] spriteNumbers;
	// Use this for initialization
	void Awake () {
        ResetNumbers();
	}

    public void WriteNumber(string num)
    {
        ResetNumbers();
        char[] numChr = num.ToCharArray();

        for (int i = 0; i < numChr.Length; i++)
        {
            // Each character must be 0-9 and the string no longer than numbers; spriteNumbers is
            // indexed by digit value.
            numbers[i].sprite = spriteNumbers[int.Parse(numChr[i].ToString())];
            numbers[i].color = Color.white;
        }
    }

    private void ResetNumbers()
    {
        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i].sprite = null;
            numbers[i].color = new Color(0, 0, 0, 0);
        }
    }
}
