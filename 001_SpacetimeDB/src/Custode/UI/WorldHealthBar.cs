/*
 * Builds, at Start, a world-space canvas above its object holding a health bar and an optional
 * name label. Each LateUpdate then hides the bar on death, sets the fill from Health.Percent and
 * turns the canvas to face the main camera. Configure only matters if called before Start, which
 * is where its values are read.
 */
using Custode.Combat;
using UnityEngine;
using UnityEngine.UI;

namespace Custode.UI
{
    [RequireComponent(typeof(Health))]
    public class WorldHealthBar : MonoBehaviour
    {
        [SerializeField] private string displayName = "";
        [SerializeField] private Color fillColor = new Color(0.85f, 0.15f, 0.15f);
        [SerializeField] private float height = 2.3f;

        private Health health;
        private RectTransform root, fill;

        /// <summary>
        /// Later calls change the fields, but a bar already built keeps its old name, colour and
        /// height.
        /// </summary>
        public void Configure(string newName, Color color, float newHeight)
        {
            displayName = newName;
            fillColor = color;
            height = newHeight;
        }

        private void Start()
        {
            health = GetComponent<Health>();

            GameObject canvasObject = new GameObject("BarraVita", typeof(RectTransform), typeof(Canvas));
            canvasObject.transform.SetParent(transform, false);
            canvasObject.transform.localPosition = new Vector3(0f, height, 0f);
            // The 0.01 scale makes the 120 by 14 canvas about 1.2 by 0.14 world units.
            canvasObject.transform.localScale = Vector3.one * 0.01f;

            Canvas canvas = canvasObject.GetComponent<Canvas>();
            canvas.renderMode = RenderMode.WorldSpace;
            root = (RectTransform)canvasObject.transform;
            root.sizeDelta = new Vector2(120f, 14f);

            UIFactory.Stretch(UIFactory.CreateImage("Sfondo", root, new Color(0f, 0f, 0f, 0.75f)).rectTransform, 0f);
            fill = UIFactory.CreateImage("Riempimento", root, fillColor).rectTransform;
            UIFactory.Stretch(fill, 2f);

            if (!string.IsNullOrEmpty(displayName))
            {
                Text label = UIFactory.CreateText("Nome", root, displayName, 14, TextAnchor.LowerCenter);
                label.rectTransform.anchorMin = new Vector2(0.5f, 1f);
                label.rectTransform.anchorMax = new Vector2(0.5f, 1f);
                label.rectTransform.anchoredPosition = new Vector2(0f, 12f);
            }
        }

        private void LateUpdate()
        {
            // Nothing to update until Start has found Health and built the canvas.
            if (health == null || root == null) return;

            // The canvas is hidden, not destroyed, so it shows again once IsDead turns false.
            root.gameObject.SetActive(!health.IsDead);
            UIFactory.SetFill(fill, health.Percent);

            Camera camera = Camera.main;
            // Points the canvas away from the camera so its front faces the viewer; without a main
            // camera the last rotation stays.
            if (camera != null) root.rotation = Quaternion.LookRotation(root.position - camera.transform.position);
        }
    }
}
