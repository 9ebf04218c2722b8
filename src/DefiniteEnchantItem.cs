/*
 * Shows one enchant material entry as a character thumbnail, a material count and a level text, or
 * hides the whole object when given no data.
 */
using UnityEngine;

public class DefiniteEnchantItem : MonoBehaviour {
    public UISprite m_CharIcon;
    public UILabel m_CntLabel;

    public UILabel m_EvolveCnt;

    Color m_EvolColor_o = new Color( (float)97/255, (float)66/255, (float)32/255 );
    Color[] m_EvolColor = new Color[3] {
        new Color( (float)255/255, (float)255/255, (float)255/255 ),
        new Color( (float)255/255, (float)244/255, (float)127/255 ),
        new Color( (float)255/255, (float)161/255, (float)85/255 )
    };

    //item data set,  if data null - hide
    public void SetData( Justenc enc, int colorInd = -1 ) {
        if (enc != null) {
            gameObject.SetActive(true);

            // The card is built only so the thumbnail can be picked from the element id.
            Singleton<ResourceManager>.Instance.SetCharThumbnailImgSpr(m_CharIcon, new InvenCard(0, enc.Je_element_id, 1));
		    m_CntLabel.text = string.Format( "*{0}", enc.Je_material_number );

            m_EvolveCnt.text = string.Format( SingletonBehaviour<DBManager>.Instance.GetText("ui_item_justenc_level"), enc.Je_state_result );
            
            // Only indices 1 and 2 recolor the label, with the fixed brown outline; 0 and the
            // default -1 keep the label's existing colors.
            if ( colorInd > 0 ) {
                m_EvolveCnt.effectColor = m_EvolColor_o;
                m_EvolveCnt.color = m_EvolColor[colorInd];
            }
        }
        else
            gameObject.SetActive(false);
        
    }
}
