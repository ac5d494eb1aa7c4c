using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the game offers, built from Resources and the save: puzzle packs, styles and effects.
/// </summary>
public class Data : MonoBehaviour
{
    public static List<PuzzlePack> availablePacks = new List<PuzzlePack> ();
    public static List<PuzzlePack> packs = new List<PuzzlePack> ();
    public static Customization customization = new Customization ();
    public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();

    /// <summary>
    /// Styles are "Type/name" ids, one sprite each under Resources "Type".
    /// </summary>
    public class Customization
    {
        public List<string> items = new List<string> ();
        public List<string> lockedStyles = new List<string> ();
    }

    public static void LoadCollection ()
    {
        availablePacks = new List<PuzzlePack>(Resources.LoadAll<PuzzlePack>("Packs"));
        packs = new List<PuzzlePack> ();

        foreach (PuzzlePack pack in availablePacks)
        {
            // A pack with a password stays out of the browser until it is unlocked.
            if (string.IsNullOrEmpty(pack.password) || Saving.data.unlockedPacks.Contains(pack.name))
            {
                packs.Add(pack);
            }
        }

        customization = new Customization ();

        foreach (Type type in System.Enum.GetValues(typeof(Type)))
        {
            foreach (Sprite sprite in Resources.LoadAll<Sprite>(type.ToString()))
            {
                string id = string.Format("{0}/{1}", type, sprite.name);
                customization.items.Add(id);

                if (!Saving.data.unlockedStyles.Contains(id))
                {
                    customization.lockedStyles.Add(id);
                }
            }
        }

        foreach (string name in new string[] { "fireworks", "particleEffectBurst", "particleEffectDamage" })
        {
            prefabs[name] = Resources.Load<GameObject>("Prefabs/" + name);
        }
    }

    public static Sprite GetCustomization (string _id)
    {
        return Resources.Load<Sprite>(_id);
    }

    /// <summary>
    /// The names of the unlocked styles of one type, such as "Default".
    /// </summary>
    public static List<string> GetCustomizations (Type _type)
    {
        List<string> names = new List<string> ();

        foreach (string id in customization.items)
        {
            string[] typeStyle = id.Split('/');

            if (typeStyle[0] == _type.ToString() && Saving.data.unlockedStyles.Contains(id))
            {
                names.Add(typeStyle[1]);
            }
        }

        return names;
    }
}
