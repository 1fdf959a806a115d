/*
 * Theme-switch screen. Start picks the title and background sprite for the current theme, then
 * hides the title. Update fills the bar by 0.004 a frame until m_deltaTime reaches 5 ×
 * Time.timeScale, then opens the Collect panel under the UI canvas once and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchTheme : ViewBase<SwitchTheme>
{
    public Image m_Fill;
    public Text m_ThemeName;
    private bool m_IsOver = false;
    private float m_deltaTime;

    // Start is called before the first frame update
    void Start()
    {

        // The ThemeObject.新手主题 id gets the first title and the common background; any other theme
        // id gets the second title and the beach background.
        if (UserBaseInfoControl.Instance.getThemeId() == (int)ThemeObject.新手主题)
        {
            //极速赛场
            m_ThemeName.text = "极速赛场";
            transform.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/public/change_theme_common");
        }
        else
        {
            //阳光沙滩
            m_ThemeName.text = "阳光沙滩";
            transform.GetComponent<Image>().sprite = ResourcesLoad.Load<Sprite>("Texture/UI/public/change_theme_beach");
        }

        m_ThemeName.gameObject.SetActive(false);
      
    }


    // Update is called once per frame
    void Update()
    {
        m_deltaTime += Time.deltaTime;
        if (m_deltaTime >= 5.0f * Time.timeScale)
        {
            if (!m_IsOver)
            {
                m_IsOver = true;
                GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefab/Collect/Collect"), GameObject.Find("Canvas/UIPanelCavas").transform, false);
                GameObject.Destroy(gameObject);
            }
        }
        else
        {
            m_Fill.fillAmount += 0.004f;
        }
    }
}
