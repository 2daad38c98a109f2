/*
 * Caches the server's ItemMagic rows by key and answers item queries from that cache: rarity, a
 * one-line summary of bonuses, and a shop value. Every query goes through Get, which rebuilds the
 * whole cache at most every three seconds while the connection is ready. The Rarity, Mul and
 * RarityColor arrays share rarity indices 0 to 4, and each use clamps the server's rarity into
 * that range.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Custode.Network;
using SpacetimeDB.Types;

namespace Custode.UI
{
    /// <summary>Le proprietà magiche degli oggetti lette dal server, e quanto vale un
    /// oggetto a occhio di negoziante: il prezzo base alzato della sua rarità e del livello
    /// che chiede.</summary>
    public static class ItemInfo
    {
        static readonly Dictionary<string, ItemMagic> map = new Dictionary<string, ItemMagic>();
        /// <summary>
        /// Starts in the past, so the first lookup refreshes at once.
        /// </summary>
        static float at = -10f;

        public static readonly string[] Rarity =
            { "Comune", "Pregiato", "Raro", "Epico", "Leggendario" };
        static readonly double[] Mul = { 1.0, 2.5, 6.0, 15.0, 40.0 };
        public static readonly string[] ClassShort =
        {
            "Guerriero", "Kalingar", "Paladino", "Ramingo", "Mago", "Incantatore",
            "Sacerdote", "Custode", "Lama", "Cantastorie",
        };
        public static readonly Color[] RarityColor =
        {
            new Color(0.92f, 0.92f, 0.92f),
            new Color(0.40f, 0.95f, 0.45f),
            new Color(0.40f, 0.65f, 1f),
            new Color(0.75f, 0.45f, 1f),
            new Color(1f, 0.78f, 0.30f),
        };

        /// <summary>Rilegge la tabella dal server, al massimo ogni tre secondi.</summary>
        static void Refresh()
        {
            // When the network is not ready, at is not advanced, so the next call retries and the
            // old entries stay in use.
            if (Time.unscaledTime < at)
            {
                return;
            }
            NetworkManager mgr = HudKit.Net;
            if (mgr == null)
            {
                return;
            }
            at = Time.unscaledTime + 3f;
            // Cleared before refilling, so rows removed on the server disappear here too; for a
            // repeated key the last row wins.
            map.Clear();
            foreach (ItemMagic it in mgr.Conn.Db.ItemMagic.Iter())
            {
                map[it.Key] = it;
            }
        }

        public static ItemMagic Get(string key)
        {
            Refresh();
            // Null for a null key or for an item without a row.
            if (key == null || !map.TryGetValue(key, out ItemMagic it))
            {
                return null;
            }
            return it;
        }

        public static int RarityOf(string key)
        {
            ItemMagic it = Get(key);
            return it != null ? Mathf.Clamp((int)it.Rarity, 0, 4) : 0;
        }

        public static uint Value(string key, uint price)
        {
            ItemMagic it = Get(key);
            if (it == null)
            {
                return price;
            }
            // Value is price × rarity multiplier × (1 + MinLevel / 10). For example, price 100,
            // rarity 2 (×6) and MinLevel 15 give 100 × 6 × 2.5 = 1500.
            double value = price * Mul[Mathf.Clamp((int)it.Rarity, 0, 4)]
                * (1.0 + it.MinLevel / 10.0);
            // The result is rounded, at least 1 and at most uint.MaxValue. An item with a row and
            // price 0 is therefore worth 1, while an item without a row keeps its price unchanged.
            return (uint)Math.Min(uint.MaxValue, Math.Max(1.0, Math.Round(value)));
        }

        /// <summary>Le proprietà di un oggetto in una riga di testo.</summary>
        public static string Tail(string key)
        {
            ItemMagic it = Get(key);
            if (it == null)
            {
                return "";
            }
            List<string> part = new List<string> { Rarity[Mathf.Clamp((int)it.Rarity, 0, 4)] };
            if (it.Hp != 0)
            {
                part.Add("+" + it.Hp + " vita");
            }
            if (it.Mana != 0)
            {
                part.Add("+" + it.Mana + " mana");
            }
            if (it.Ac != 0)
            {
                part.Add("+" + it.Ac + " CA");
            }
            if (it.Melee != 0)
            {
                part.Add("+" + it.Melee + "% armi");
            }
            if (it.Spell != 0)
            {
                part.Add("+" + it.Spell + "% magia");
            }
            // Classes is a bitmask in which bit i names ClassShort[i]. For example, bits 0 and 4
            // give "Guerriero/Mago", and bits past the tenth are ignored.
            if (it.Classes != 0u)
            {
                List<string> cls = new List<string>();
                for (int i = 0; i < ClassShort.Length; i++)
                {
                    if (((int)it.Classes & (1 << i)) != 0)
                    {
                        cls.Add(ClassShort[i]);
                    }
                }
                part.Add(string.Join("/", cls));
            }
            // A level of 1 or lower is not shown.
            if (it.MinLevel > 1)
            {
                part.Add("liv. " + it.MinLevel);
            }
            // Example: rarity 1 with Hp 20 gives "Pregiato, +20 vita".
            return string.Join(", ", part);
        }
    }
}
