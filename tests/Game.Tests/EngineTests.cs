using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The engine stand-in as the project's scripts use it: windows, images, the curtain.</summary>
public class EngineTests
{
	[Fact]
	public void Busy_Window_Is_Made_Under_The_Canvas_And_Toggled()
	{
		using (new TestGame(false))
		{
			// The Thanks manager shows the busy window while it logs in (and hides it after a login).
			Engine.LoadScene("Thanks");
			Engine.Step(10);
			TBusy_Window _busy = TBusy_Window.Instance;
			Assert.Equal("Busy_Window", _busy.name);
			Assert.Equal("Canvas", _busy.transform.parent.name);

			_busy.Hiden();
			Assert.False(_busy.gameObject.activeSelf);
			Assert.Same(_busy, TBusy_Window.Instance);
			_busy.Show();
			Assert.True(_busy.gameObject.activeInHierarchy);
			// The spinner was found: Update shades its segments.
			Engine.Step();
			Assert.NotEqual(Color.white, THelper.GetChild_Component<Image>(_busy.gameObject, "Loading_Image0").color);

			// A new scene destroys the window; the next Instance is a fresh one under the new Canvas.
			Engine.LoadScene("Finish");
			Assert.True(_busy == null);
			TBusy_Window _next = TBusy_Window.Instance;
			Assert.True(_next != null);
			Assert.Equal("Canvas", _next.transform.parent.name);
		}
	}

	[Fact]
	public void Coin_Image_Runs_FadeIn_Then_FadeOut_With_Callbacks()
	{
		using (new TestGame(false))
		{
			GameObject _go = new GameObject("Coin_Image");
			_go.AddComponent<RectTransform>();
			_go.AddComponent<Image>();
			TCoin_Image _coin = _go.AddComponent<TCoin_Image>();
			Assert.Equal(0f, _coin.color.a);

			List<string> _log = new List<string>();
			_coin.Add_Cmd(0.1f, TCoin_Image.TCmd.FadeIn, () => _log.Add("in " + _coin.color.a));
			_coin.Add_Cmd(0f, TCoin_Image.TCmd.FadeOut, () => _log.Add("out " + _coin.color.a));

			// Fade-in: 0.1 s delay + 0.5 s; fade-out 0.5 s; about 66 frames in all.
			Assert.True(TestGame.Run_Until(() => _log.Count == 2, 120));
			Assert.Equal(new[] { "in 1", "out 0" }, _log);
			Assert.True(Time.time > 1f);
			// The fade-out grew the coin towards three times its size.
			Assert.True(_go.transform.localScale.x > 2.5f);
		}
	}

	[Fact]
	public void Curtain_Loads_The_Scene_After_Its_Event_And_Returns_To_The_Caller()
	{
		using (new TestGame(false))
		{
			Engine.LoadScene("Thanks");
			Engine.Step();
			// Leaving a paused game: the curtain restores the time scale.
			Time.timeScale = 0f;
			UnityEngine.Object.FindObjectOfType<CurtainScript>().GoToScene("Finish", Vector2.zero);
			Assert.Equal(1f, Time.timeScale);
			Engine.Step(20);
			Assert.Equal("Thanks", Application.loadedLevelName);
			Assert.True(TestGame.Run_Until(() => Application.loadedLevelName == "Finish", 30));

			Engine.Step();
			UnityEngine.Object.FindObjectOfType<CurtainScript>().GoToPrvScene(Vector2.zero);
			Assert.True(TestGame.Run_Until(() => Application.loadedLevelName == "Thanks", 60));
		}
	}

	[Fact]
	public void StreamingAssets_Image_Loads_The_Language_File()
	{
		using (new TestGame(false))
		{
			TLang.systemLanguage = SystemLanguage.ChineseTraditional;
			// A 3x2 PNG, top row red, bottom row blue.
			byte[] _rgba = new byte[3 * 2 * 4];
			for (int i = 0; i < 6; i++)
			{
				_rgba[i * 4] = (byte)(i < 3 ? 255 : 0);
				_rgba[i * 4 + 2] = (byte)(i < 3 ? 0 : 255);
				_rgba[i * 4 + 3] = 255;
			}
			string _dir = Path.Combine(Application.streamingAssetsPath, "chinese");
			Directory.CreateDirectory(_dir);
			using (FileStream _file = File.Create(Path.Combine(_dir, "title.png")))
			{
				new StbImageWriteSharp.ImageWriter().WritePng(_rgba, 3, 2, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, _file);
			}

			GameObject _go = new GameObject("Title_Image");
			_go.AddComponent<RectTransform>();
			Image _image = _go.AddComponent<Image>();
			_go.AddComponent<TStreamingAssets_Image>().FileName = "$lang\\title.png";
			Engine.Step();
			Assert.NotNull(_image.sprite);
			Assert.True(_image.color.r < 0.5f);
			Texture2D _tex = _image.sprite.texture;
			Assert.Equal(3, _tex.width);
			Assert.Equal(2, _tex.height);
			// Row 0 is the bottom row.
			Assert.Equal(new Color(0, 0, 1, 1), _tex.GetPixelBilinear(0.5f, 0.25f));

			// Fades in from black to white over half a second.
			Assert.True(TestGame.Run_Until(() => _image.color == Color.white, 40));
		}
	}

	[Fact]
	public void Options_Gallery_Picture_Is_Cropped_To_A_Jpg()
	{
		using (new TestGame(false))
		{
			// A 256x128 picture: green edges (cropped away), red 64..127, blue 128..191.
			Texture2D _pic = new Texture2D(256, 128);
			for (int y = 0; y < 128; y++)
			{
				for (int x = 0; x < 256; x++)
				{
					_pic.SetPixel(x, y, x < 64 || x >= 192 ? Color.green : (x < 128 ? Color.red : new Color(0, 0, 1, 1)));
				}
			}
			string _path = Path.Combine(Application.persistentDataPath, "gallery.png");
			File.WriteAllBytes(_path, _pic.EncodeToPNG());
			Environment.SetEnvironmentVariable("GALLERY_IMAGE", _path);
			try
			{
				Player.Make.Canvas();
				TUsers.Instance.Owner = new TUser { Id = 1, NickName = "Ann" };
				TOptions_Window _options = TOptions_Window.Instance;
				TProFile_Image _profile = THelper.GetChild_Component<TProFile_Image>(_options.gameObject, "ProFile_Image");
				_profile.GetComponent<Button>().onClick.Invoke();

				byte[] _jpg = _profile.Image_Bytes;
				Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { _jpg[0], _jpg[1] });
				StbImageSharp.ImageResult _img = StbImageSharp.ImageResult.FromMemory(_jpg, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				Assert.Equal(128, _img.Width);
				Assert.Equal(128, _img.Height);
				// Left quarter red, right quarter blue, no green left.
				int _left = (64 * 128 + 16) * 4, _right = (64 * 128 + 112) * 4;
				Assert.True(_img.Data[_left] > 200 && _img.Data[_left + 1] < 60 && _img.Data[_left + 2] < 60);
				Assert.True(_img.Data[_right + 2] > 200 && _img.Data[_right] < 60 && _img.Data[_right + 1] < 60);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GALLERY_IMAGE", null);
			}
		}
	}
}
