/*
 * Drives the in-game menu with key presses, each followed by one frame. The checks cover the quit
 * menu, the cursor's visibility and lock state, and the chat field's focus.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Xunit.Assert;

public class InGameMenuTests
{
	static void press(string key)
	{
		Host.pressKey(key);
		Host.step(Match.FRAME);
	}

	// Escape toggles the quit menu and cursor, Return the chat focus; LockCursor hides it.
	[Fact]
	public void escapeTogglesTheQuitMenuAndCursorReturnTheChatFocus()
	{
		Cursor.visible = true;
		Harness.race(0);
		GameObject quit = Harness.find<InGameMenuController>().QuitGameMenu;
		InputField chat = Harness.find<InputField>();
		False(Cursor.visible);
		press("Escape");
		True(quit.activeSelf && Cursor.visible);
		Equal(CursorLockMode.None, Cursor.lockState);
		press("Return");
		True(chat.isFocused);
		// Escape and Return in the same frame close the menu and leave the chat unfocused.
		Host.pressKey("Escape");
		press("Return");
		False(quit.activeSelf || Cursor.visible || chat.isFocused);
		Equal(CursorLockMode.Locked, Cursor.lockState);
		press("Escape");
		// With the menu open again, LockCursor hides and locks the cursor.
		new GameObject("Lock", typeof(LockCursor));
		Host.step(Match.FRAME);
		True(!Cursor.visible && Cursor.lockState == CursorLockMode.Locked);
	}
}
