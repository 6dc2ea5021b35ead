/*
 * Hides and locks the cursor at start. Each frame, Escape toggles the quit menu together with
 * cursor visibility, and Return toggles focus on the first InputField found.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameMenuController : MonoBehaviour
{

    public GameObject QuitGameMenu;
    private bool isChatActive = false;

    void Start()
    {
        ShowCursor(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && QuitGameMenu) {
            // The new menu state comes from the menu's own active flag, so the cursor and the menu
            // always change together.
            bool open = !QuitGameMenu.activeSelf;
            ShowCursor(open);
            QuitGameMenu.SetActive(open);
        }

        if (Input.GetKeyDown(KeyCode.Return)) {
            InputField inputField = FindObjectOfType<InputField>();
            if (inputField == null)
                return;

            // The flag flips only when an InputField exists, so presses with no field present
            // leave the chat state unchanged.
            isChatActive = !isChatActive;
            if (isChatActive)
                inputField.ActivateInputField();
            else
                inputField.DeactivateInputField();

        }
    }

    private void ShowCursor(bool visible)
    {
        CursorMode mode = visible ? CursorMode.Auto : CursorMode.ForceSoftware;
        // Locked keeps the hidden pointer at the screen center during play, and None frees it so
        // menu buttons can be clicked.
        Cursor.lockState = visible ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = visible;
    }
}
