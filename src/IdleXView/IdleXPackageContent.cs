/*
 * Prefab component that exposes its package image's sprite, so the detail popup can reuse it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
namespace IdleXView
{
	public class IdleXPackageContent : MonoBehaviour {
        [SerializeField] private Image m_PackageImg;
        public Sprite GetPackageSprite() {
            return m_PackageImg.sprite;
        }
    }
}
