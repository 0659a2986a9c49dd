/*
 * Store bonus banner that only displays the title string passed to Init.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace IdleXView
{
	public class IdleXStoreBonusBanner : MonoBehaviour {
        [SerializeField] private TextMeshProUGUI Title;
        public void Init(string title) 
        {
            Title.text = title;
        }
    }
}
