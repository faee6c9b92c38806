// Stand-ins for small outside plug-ins: EZObjectPools (a working pool), SpriteSlicer2D (a renderer
// feature: it hides the sprites and logs) and Boomlagoon.JSON (over System.Text.Json).
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace EZObjectPools
{
    public class EZObjectPool : MonoBehaviour
    {
        public string PoolName;
        public GameObject Template;
        public int PoolSize = 10;

        void Awake()
        {
            for (int i = 0; i < PoolSize; i++) Instantiate(Template, transform).SetActive(false);
        }

        public bool TryGetNextObject(Vector3 pos, Quaternion rot, out GameObject obj)
        {
            var free = Enumerable.Range(0, transform.childCount).Select(transform.GetChild).FirstOrDefault(t => !t.gameObject.activeSelf);
            obj = free ? free.gameObject : null;
            if (!obj) return false;
            free.position = pos;
            free.rotation = rot;
            obj.SetActive(true);
            return true;
        }

        public void AllInActive()
        {
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SetActive(false);
        }
    }
}

public static class SpriteSlicer2D
{
    /// <summary>
    /// explosionForce is ignored here. SpriteSlicer2D itself breaks the sprite into physics pieces
    /// and pushes them apart with that force.
    /// </summary>
    public static void ShatterSprite(GameObject sprite, float explosionForce)
    {
        foreach (var r in sprite.GetComponentsInChildren<SpriteRenderer>()) r.enabled = false;
        Debug.Log("Shatter " + sprite.name);
    }
}

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        JsonElement root;

        public static JSONObject Parse(string json)
        {
            try { return new JSONObject { root = JsonDocument.Parse(json).RootElement }; }
            catch (JsonException) { return null; }
        }

        public string GetString(string key) =>
            root.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
    }
}
