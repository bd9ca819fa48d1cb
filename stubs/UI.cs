// Plain stand-in for Unity's UI, written from the calls of the game's scripts: graphics with a
// colour, text, images, and buttons whose onClick the scene fills and the host invokes.
using System;

namespace UnityEngine.UI {

	public class Graphic : MonoBehaviour {
		public Color color = Color.white;

		public RectTransform rectTransform {
			get { return transform as RectTransform; }
		}
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
		public Image image;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent {
			Action listeners;

			public void AddListener(Action call) {
				listeners += call;
			}

			public void Invoke() {
				listeners?.Invoke();
			}
		}
	}
}
