using UnityEngine;

/// <summary>
/// Base of the game's scripts: the player and the scene's managers, each found on first use and
/// kept until it is destroyed (a scene reload finds the new one).
/// </summary>
public class MonoBehaviourHelper : MonoBehaviour
{
    public static Player player;

    private static RoleData m_roleData;
    public static RoleData roleData
    {
        get
        {
            if (m_roleData == null)
            {
                RoleData data = new RoleData();
                data.init();
                m_roleData = data;
            }
            return m_roleData;
        }
    }

    private GameManager m_gameManager;
    public GameManager gameManager
    {
        get
        {
            if (m_gameManager == null)
            {
                m_gameManager = FindObjectOfType<GameManager>();
            }
            return m_gameManager;
        }
    }

    private CanvasManager m_canvasManager;
    public CanvasManager canvasManager
    {
        get
        {
            if (m_canvasManager == null)
            {
                m_canvasManager = FindObjectOfType<CanvasManager>();
            }
            return m_canvasManager;
        }
    }

    private SoundManager m_soundManager;
    public SoundManager soundManager
    {
        get
        {
            if (m_soundManager == null)
            {
                m_soundManager = FindObjectOfType<SoundManager>();
            }
            return m_soundManager;
        }
    }

    private ColorManager m_colorManager;
    public ColorManager colorManager
    {
        get
        {
            if (m_colorManager == null)
            {
                m_colorManager = FindObjectOfType<ColorManager>();
            }
            return m_colorManager;
        }
    }

    private ScreenMove m_screenMove;
    public ScreenMove screenMove
    {
        get
        {
            if (m_screenMove == null)
            {
                m_screenMove = FindObjectOfType<ScreenMove>();
            }
            return m_screenMove;
        }
    }

    private EffectInterFace m_effectInterface;
    public EffectInterFace effectInterface
    {
        get
        {
            if (m_effectInterface == null)
            {
                m_effectInterface = FindObjectOfType<EffectInterFace>();
            }
            return m_effectInterface;
        }
    }

    private RestartCanvas m_restartCanvas;
    public RestartCanvas restartCanvas
    {
        get
        {
            if (m_restartCanvas == null)
            {
                m_restartCanvas = FindObjectOfType<RestartCanvas>();
            }
            return m_restartCanvas;
        }
    }

    private StartCanvas m_startCanvas;
    public StartCanvas startCanvas
    {
        get
        {
            if (m_startCanvas == null)
            {
                m_startCanvas = FindObjectOfType<StartCanvas>();
            }
            return m_startCanvas;
        }
    }

    private UIRole m_UIRole;
    public UIRole UIRole
    {
        get
        {
            if (m_UIRole == null)
            {
                m_UIRole = FindObjectOfType<UIRole>();
            }
            return m_UIRole;
        }
    }

    private SDKInteractive m_SDKInteractive;
    public SDKInteractive SDKInteractive
    {
        get
        {
            if (m_SDKInteractive == null)
            {
                m_SDKInteractive = FindObjectOfType<SDKInteractive>();
            }
            return m_SDKInteractive;
        }
    }

    private Timer m_Timer;
    public Timer Timer
    {
        get
        {
            if (m_Timer == null)
            {
                m_Timer = FindObjectOfType<Timer>();
            }
            return m_Timer;
        }
    }
}
