// Stand-in for the gallery picker of Stan's Assets Android Native (AndroidCamera, AndroidImagePickResult):
// the "picked" picture is the file named by the environment variable GALLERY_IMAGE.
using System;
using System.IO;
using UnityEngine;

public class AndroidImagePickResult
{
	public Texture2D Image { get; private set; }

	public AndroidImagePickResult(Texture2D image)
	{
		Image = image;
	}

	public bool IsSucceeded
	{
		get { return Image != null; }
	}
}

public class AndroidCamera : SA.Common.Pattern.Singleton<AndroidCamera>
{
	public event Action<AndroidImagePickResult> OnImagePicked = delegate { };

	// No GALLERY_IMAGE, no such file or an unreadable picture gives a failed result.
	public void GetImageFromGallery()
	{
		string _path = Environment.GetEnvironmentVariable("GALLERY_IMAGE");
		Texture2D _tex = null;
		if (!string.IsNullOrEmpty(_path) && File.Exists(_path))
		{
			_tex = new Texture2D(2, 2);
			if (!_tex.LoadImage(File.ReadAllBytes(_path))) _tex = null;
		}
		OnImagePicked(new AndroidImagePickResult(_tex));
	}
}
