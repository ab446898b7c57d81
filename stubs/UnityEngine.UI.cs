// Stand-in for the Unity engine's UI (UnityEngine.UI): Text and Image. Written from the game's callers,
// our own code, not Unity's; it renders nothing, except that a Text writes each change of its text to
// the console, which is this host's screen.
using System;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        [SerializeField] string m_Text = "";

        /// <summary>Each change to a different value is written as "[object name] text" while active.</summary>
        public string text
        {
            get => m_Text;
            set
            {
                if (value == m_Text) return;
                m_Text = value;
                if (gameObject.activeInHierarchy) Print();
            }
        }

        /// <summary>A text coming into view is written too, as the screen now shows it.</summary>
        void OnEnable()
        {
            if (m_Text.Length > 0) Print();
        }

        void Print()
        {
            Console.WriteLine("[" + name + "] " + m_Text);
        }
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1);
        public Sprite sprite;
    }
}
