/*
 * Store section header that only sets its title text.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace IdleXView
{
	public class IdleXStoreTitle : MonoBehaviour {

		[SerializeField] private TextMeshProUGUI m_TitleText;

        public void SetTitle(string title) 
		{
            m_TitleText.text = title;
        }
    }
}
