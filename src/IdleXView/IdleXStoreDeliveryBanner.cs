/*
 * Delivery package banner. Init shows the name and instantiates the prefab at
 * StoreView/DeliveryItem/ plus that name under the content transform, so the name must match a
 * prefab path. It also makes the Button on this object play the click sound and call OnClickBanner
 * if set.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

using IdleXRoot;
using IdleXModel;
using IdleXGameData;
using GiftClient;
using GameUtil;

namespace IdleXView
{
	public class IdleXStoreDeliveryBanner : MonoBehaviour {

		public Action OnClickBanner;
        [SerializeField] private Transform m_ContemtTrans;
		[SerializeField] private TextMeshProUGUI m_TxtName;
        

        public void Init(string name) 
        {
			m_TxtName.text = name;

            var prefab = AssetUtils.GetPrefabView("StoreView/DeliveryItem/" + name);
            Instantiate(prefab, m_ContemtTrans);

			GetComponent<Button>().onClick.AddListener(()=>
			{
                HQSound.PlaySound("IdleXButtonSound");
				if (OnClickBanner != null) 
				{
					OnClickBanner();
				}
			});
        }
    }
}
