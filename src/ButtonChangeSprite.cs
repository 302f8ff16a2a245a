/*
 * Shows OnPressSprite on a UISprite while the button is pressed and restores the sprite name
 * captured in Awake on release; with no Sprite assigned, the component removes itself.
 */
using UnityEngine;

public class ButtonChangeSprite : MonoBehaviour {
    public UISprite Sprite;
    public string OnPressSprite;
    private string originalSprite;

    void Awake() {
        if (Sprite == null) {
            Destroy(this);
            return;
        }
        originalSprite = Sprite.spriteName;
    }

    void OnPress(bool isPressed) {
        Sprite.spriteName = isPressed ? OnPressSprite : originalSprite;
    }
}
