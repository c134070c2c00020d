/*
 * Gives its object a TextMesh drawn with the SourceHanSansM font from the game contents, and sets
 * the text it shows.
 */
using UnityEngine;


public class DynamicFont : MonoBehaviour
{
    private string Text;
    private Color Color;
    private TextMesh tm;
    private Font m_font;
    private Material m_mat;


    void Awake()
    {
        if (null == tm)
        {
            tm = gameObject.AddComponent<TextMesh>();
            m_font = Game.contents.LoadExcepted("Font/", "SourceHanSansM", typeof(Font)) as Font;

			m_mat = m_font.material;
            transform.GetComponent<TextMesh>().font = m_font;
            transform.GetComponent<MeshRenderer>().material = m_mat;
        }
    }

    /// <summary>
    /// tm is created only in Awake, so this must not be called before Awake has run.
    /// </summary>
    public void DynamicText(string str)
    {
        tm.text = str;
    }
}
