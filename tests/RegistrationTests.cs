/*
 * Checks the registration flow run through Host. An empty or differing stored user id makes
 * CheckHS.DoCheckHS end on the _Register level. Clicking either text box clears its prompt, swaps
 * the on/off box pictures and takes typed keys. A Blink cursor flashes only while the watched name
 * text is empty. HSQuery.shell must still return a command's standard output.
 */
using UnityEngine;
using Xunit;

public class RegistrationTests : Game
{
	[Theory]
	[InlineData("")]
	[InlineData("1234-5678-9012")]
	public void AMissingOrForeignKeyLoadsTheRegistrationScreen(string userid)
	{
		// The userid is stored in PlayerPrefs before DoCheckHS, and the level is asserted only
		// after a Host.Run step.
		PlayerPrefs.SetString("userid", userid);
		CheckHS.DoCheckHS();
		Host.Run();
		Assert.Equal("_Register", Application.loadedLevelName);
	}

	[Fact]
	public void ClickingABoxGivesItTheTypingAndTheCursorBlinksUntilAKeyIsPressed()
	{
		GUIText name = null, email = null, cursor = null;
		GUITexture nameBox = null, emailBox = null;
		Host.Build(() =>
		{
			Add<Typing>("typing");
			nameBox = Add<GUITexture>("name_box");
			emailBox = Add<GUITexture>("email_box");
			name = Add<GUIText>("name");
			name.text = "Click here to enter your name";
			// Name and email are wired differently: name has SetFocusAndType on its own text,
			// while email uses a separate email_click object whose textbox points at the email
			// text. Each pair lists the opposite box as textbox_other, so focusing one shows "off"
			// on the other.
			SetFocusAndType nameFocus = name.gameObject.AddComponent<SetFocusAndType>();
			nameFocus.who = "name";
			nameFocus.textbox_mine = nameBox.transform;
			nameFocus.textbox_other = emailBox.transform;
			nameFocus.text_box_on = Picture("on");
			nameFocus.text_box_off = Picture("off");
			email = Add<GUIText>("email");
			email.text = "Click here to enter your email";
			SetFocus emailFocus = Add<SetFocus>("email_click");
			emailFocus.who = "email";
			emailFocus.textbox = email.transform;
			emailFocus.textbox_mine = emailBox.transform;
			emailFocus.textbox_other = nameBox.transform;
			emailFocus.text_box_on = Picture("on");
			emailFocus.text_box_off = Picture("off");
			cursor = Add<GUIText>("cursor");
			Blink blink = cursor.gameObject.AddComponent<Blink>();
			// The cursor watches only the name text, so typing into email leaves it stopped and
			// emptying the name later restarts it.
			blink.textToWatch = name;
			blink.color1 = Color.red;
			blink.color2 = Color.white;
		});
		Host.Run();
		Host.Mouse(name.gameObject, "OnMouseDown");
		Assert.Equal("", name.text);
		Assert.Equal(new[] { "on", "off" }, new[] { Shown(nameBox), Shown(emailBox) });
		Host.Run(2);
		Assert.Equal("|", cursor.text);
		// Red and white differ in green (0 and 1), so a changed green channel shows the blink is
		// alternating.
		float before = cursor.material.color.g;
		Host.Run(5);
		Assert.NotEqual(before, cursor.material.color.g);

		// "\b" is a backspace: "Jo", minus the "o", plus "im" gives "Jim".
		Host.Type("Jo\bim");
		Host.Run();
		Assert.Equal("Jim", name.text);
		float stopped = cursor.material.color.g;
		Host.Run(5);
		Assert.Equal(stopped, cursor.material.color.g);

		Host.Mouse(GameObject.Find("email_click"), "OnMouseDown");
		Assert.Equal("", email.text);
		Assert.Equal(new[] { "off", "on" }, new[] { Shown(nameBox), Shown(emailBox) });
		Host.Type("a@b");
		Host.Run();
		Assert.Equal("a@b", email.text);
		Assert.Equal("Jim", name.text);

		Host.Mouse(name.gameObject, "OnMouseDown");
		// Three backspaces empty "Jim", which lets the blink resume.
		Host.Type("\b\b\b");
		Host.Run(2);
		Assert.Equal("", name.text);
		Host.Run(5);
		Assert.NotEqual(stopped, cursor.material.color.g);
	}

	[Fact]
	public void ShellRunsACommandAndReturnsWhatItPrinted()
	{
		Assert.Equal("hello\n", HSQuery.shell("echo", "hello"));
		// The command writes 200000 bytes to standard error before printing; the 10-second Wait
		// turns a hang into a failure instead of a stuck test run.
		var noisy = System.Threading.Tasks.Task.Run(() => HSQuery.shell("sh", "-c \"head -c 200000 /dev/zero >&2; echo done\""));
		Assert.True(noisy.Wait(10000));
		Assert.Equal("done\n", noisy.Result);
	}
}
