/*
 * Shows a studio logo and then moves on to the menu. Start caps the frame rate at 60 and applies
 * the sprite and background color of the Content entry whose studio matches StudioSettings. Update
 * loads the Menu scene once the accumulated frame time passes 0.1 seconds. Both Set overloads look
 * up the entry through GetContent and do nothing when the entry or either rendering reference is
 * missing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LogoChangerScript : MonoBehaviour
{
    private StudioSettings settings;
    
    private float m_TimeToSwitch;

    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Camera camera;
    [SerializeField]
    private Content[] content;

    private void Start()
    {
        Application.targetFrameRate = 60;
        Set();
    }

    private void Update()
    {
        m_TimeToSwitch += Time.deltaTime;
        // At 60 frames per second each frame adds about 0.0167 seconds, so the total passes 0.1
        // around the seventh frame.
        if (m_TimeToSwitch > 0.1f)
        {
            SceneManagement.Load("Menu");
        }
    }

    public void Set()
    {
        // The instance is cached on first use; if StudioSettings has none, the logo stays
        // unchanged.
        if (!settings)
        {
            settings = StudioSettings.Instance;
        }

        if (!settings)
        {
            return;
        }

        Content content = GetContent(settings.studio);

        if (content == null || !spriteRenderer || !camera)
        {
            return;
        }

        spriteRenderer.sprite = content.sprite;
        camera.backgroundColor = content.color;
    }

    public void Set(StudioSettings.Studio studio)
    {
        Content content = GetContent(studio);

        if (content == null || !spriteRenderer || !camera)
        {
            return;
        }

        spriteRenderer.sprite = content.sprite;
        camera.backgroundColor = content.color;
    }
    
    /// <summary>
    /// Linear scan that returns the first entry with a matching studio, or null when none matches.
    /// </summary>
    public Content GetContent(StudioSettings.Studio studio)
    {
        foreach (var item in content)
        {
            if (item.Studio == studio)
            {
                return item;
            }
        }

        return null;
    }

    [Serializable]
    public class Content
    {
        [HideInInspector]
        public string name;
        [SerializeField]
        private StudioSettings.Studio studio;
        [SerializeField]
        private Sprite _sprite;
        [SerializeField]

        private Color _color;

        public string Name
        {
            get
            {
                return name;
            }
        }

        public StudioSettings.Studio Studio
        {
            get
            {
                return studio;
            }
        }

        public Sprite sprite
        {
            get
            {
                return _sprite;
            }
        }

        public Color color
        {
            get
            {
                return _color;
            }
        }

        /// <summary>
        /// Copies the enum member's name into name, which is the value the Name property returns.
        /// </summary>
        public void UpdateName()
        {
            name = studio.ToString();
        }
    }
}
