using Custode.Network;
using SpacetimeDB;
using SpacetimeDB.Types;

namespace Custode.Art
{
    /// <summary>
    /// Fabbriche di aspetti: dalle righe del server (personaggio, stile, tratti, abitante,
    /// maschera del Custode, nemico) al <see cref="Look"/> che il sarto sa vestire.
    /// </summary>
    public static class Looks
    {
        /// <summary>
        /// Race index of each name in the creation order (0 Umano .. 9 Nato dalla Nebbia),
        /// lower case, for NPC rows that carry the race as text.
        /// </summary>
        static readonly string[] RaceNames =
        {
            "umano", "elfo alto", "elfo delle colline", "mezzelfo", "kalingar",
            "nano", "mezzuomo", "uomo del daruk", "gnomo", "nato dalla nebbia"
        };

        /// <summary>
        /// Il personaggio di un giocatore: razza, classe, capelli e pelle dalla sua scheda; occhi,
        /// corporatura, segni e colore degli abiti da PlayerLook; sesso, barba e cappuccio da
        /// PlayerStyle. Rows that are missing leave those fields at 0 / false.
        /// </summary>
        public static Look FromPc(NetworkManager nm, PlayerCharacter pc)
        {
            var look = new Look
            {
                Race = pc.RaceId,
                HairStyle = pc.HairStyle,
                HairColor = pc.HairColor,
                Skin = pc.SkinTone,
                Seed = pc.FaceShape,
                Outfit = Dresser.ClassOutfit(pc.ClassId)
            };
            if (nm != null && nm.Conn != null)
            {
                foreach (var st in nm.Conn.Db.PlayerStyle.Iter())
                    if (st.Player.Equals(pc.Player))
                    {
                        look.Female = st.Female;
                        look.Beard = st.Beard;
                        look.HoodUp = st.HoodUp;
                        break;
                    }
                foreach (var pl in nm.Conn.Db.PlayerLook.Iter())
                    if (pl.Player.Equals(pc.Player))
                    {
                        look.Eyes = pl.EyeColor;
                        look.Build = pl.Build;
                        look.Marking = pl.Marking;
                        look.ClothColor = pl.ClothColor;
                        break;
                    }
            }
            // Same key as the creation preview, so the body chosen there is the one worn in game.
            look.Key = VrmRoster.RaceKey(look.Race, look.Female);
            return look;
        }

        /// <summary>
        /// Un abitante: race and sex from the row, the outfit from its trade, and hair, skin,
        /// eyes, build and clothes drawn from its id, so the same villager always looks the same.
        /// </summary>
        public static Look FromNpc(NpcProfile prof)
        {
            int h = Hash(prof.Id);
            var look = new Look
            {
                Race = RaceOf(prof.Race),
                Female = prof.Female,
                HairStyle = h % 10,
                HairColor = (h / 10) % 8,
                Skin = (h / 80) % 6,
                Eyes = (h / 480) % 8,
                Build = (h / 3840) % 5,
                ClothColor = (h / 19200) % 8,
                Seed = h % 1000,
                Outfit = TradeOutfit(prof)
            };
            // Roughly one man in three wears a beard.
            look.Beard = !prof.Female && (h / 7) % 3 == 0;
            return look;
        }

        /// <summary>Aster, l'Alto Maestro: vesti blu, lunghi capelli e barba bianchi, occhi chiari.</summary>
        public static Look Aster()
        {
            return new Look
            {
                Race = 0, HairStyle = 4, HairColor = 5, Skin = 0, Eyes = 3, Build = 1,
                Beard = true, Outfit = Outfit.Aster, Key = "aster"
            };
        }

        /// <summary>
        /// La maschera del Custode: true when <paramref name="who"/> has a GmDisguise row. Its
        /// NpcId is "aster" or the id of a villager, whose look is worn; an empty id, or one no
        /// villager has, means no disguise.
        /// </summary>
        public static bool Disguise(NetworkManager nm, Identity who, out Look look)
        {
            look = default;
            if (nm == null || nm.Conn == null) return false;
            foreach (var d in nm.Conn.Db.GmDisguise.Iter())
            {
                if (!d.Player.Equals(who)) continue;
                if (string.IsNullOrEmpty(d.NpcId)) return false;
                if (d.NpcId == "aster") { look = Aster(); return true; }
                foreach (var n in nm.Conn.Db.NpcProfile.Iter())
                    if (n.Id == d.NpcId) { look = FromNpc(n); return true; }
                return false;
            }
            return false;
        }

        /// <summary>Beast kinds BeastArt builds, and the names that lead to each.</summary>
        static readonly string[][] Beasts =
        {
            new[] { "lupo", "lupo" }, new[] { "cinghiale", "cinghiale" }, new[] { "cervo", "cervo" },
            new[] { "lepre", "lepre" }, new[] { "coniglio", "lepre" }, new[] { "granchio", "granchio" },
            new[] { "sanguisuga", "sanguisuga" }, new[] { "pecora", "pecora" }, new[] { "montone", "pecora" }
        };

        /// <summary>
        /// La bestia da costruire per un nemico, dalla specie del server (e.g. "lupo_nevi") o,
        /// quando manca, dal suo nome ("Lupo Grigio"); null se non è una bestia.
        /// </summary>
        public static string BeastFromName(string species, string enemyName)
        {
            string sp = (species ?? "").ToLowerInvariant();
            if (BeastArt.IsBeast(sp)) return sp;
            string nm = (enemyName ?? "").ToLowerInvariant();
            foreach (var b in Beasts)
                if (sp.StartsWith(b[0])) return b[1];
            // The name is read only when the species says nothing, so "uomo_rana" named "Lupo" is
            // not turned into a wolf.
            if (sp.Length > 0) return null;
            foreach (var b in Beasts)
                if (nm.Contains(b[0])) return b[1];
            return null;
        }

        /// <summary>Humanoid enemy species (as the bestiary keys them) and the outfit each wears.</summary>
        static readonly string[] EnemyKeys =
        {
            "cavaliere_nero", "cavaliere_soglia", "primo_re", "predone", "contrabbandiere",
            "ombra", "uomo_rana", "spaventapasseri", "folletto"
        };
        static readonly Outfit[] EnemyOutfits =
        {
            Outfit.CavaliereNero, Outfit.CavaliereSoglia, Outfit.Re, Outfit.Predone, Outfit.Predone,
            Outfit.Ombra, Outfit.Rana, Outfit.Spaventapasseri, Outfit.Folletto
        };
        /// <summary>The same enemies found by name, for enemies without a species.</summary>
        static readonly string[] EnemyWords =
        {
            "cavaliere nero", "cavaliere della soglia", "primo re", "predone", "contrabbandiere",
            "ombra", "uomo-rana", "spaventapasseri", "folletto"
        };

        /// <summary>
        /// Vero se il nemico ha volto umano e va vestito dal sarto; <paramref name="preset"/> è
        /// la sua tenuta. Species is matched first, then the enemy's name.
        /// </summary>
        public static bool EnemyOutfit(string species, string enemyName, out Outfit preset)
        {
            string sp = (species ?? "").ToLowerInvariant();
            for (int i = 0; i < EnemyKeys.Length; i++)
                if (sp == EnemyKeys[i]) { preset = EnemyOutfits[i]; return true; }
            string nm = (enemyName ?? "").ToLowerInvariant();
            if (sp.Length == 0)
                for (int i = 0; i < EnemyWords.Length; i++)
                    if (nm.Contains(EnemyWords[i])) { preset = EnemyOutfits[i]; return true; }
            preset = Outfit.Tunica;
            return false;
        }

        /// <summary>
        /// Il nemico vestito: the preset outfit with a face, hair and build drawn from the seed,
        /// so each enemy id keeps its own face. Only bandits are sometimes women.
        /// </summary>
        public static Look Monster(Outfit preset, int seed)
        {
            int s = seed < 0 ? -seed : seed;
            var look = new Look
            {
                Outfit = preset,
                Seed = s,
                Race = preset == Outfit.Predone ? (s % 3 == 0 ? 7 : s % 5 == 0 ? 5 : 0) : 0,
                HairStyle = s % 10,
                HairColor = (s / 10) % 8,
                Skin = (s / 7) % 6,
                Eyes = (s / 3) % 8,
                Build = 2 + (s / 11) % 3,
                ClothColor = (s / 13) % 8,
                Female = preset == Outfit.Predone && s % 4 == 0
            };
            look.Beard = !look.Female && s % 2 == 0;
            return look;
        }

        /// <summary>
        /// The outfit for a villager's trade, read from its job and title ("Fabbro", "Oste della
        /// Locanda", "Guardia di Kermas", ...). Elia keeps her own.
        /// </summary>
        static Outfit TradeOutfit(NpcProfile prof)
        {
            if (prof.Id == "elia") return Outfit.Elia;
            string t = ((prof.Job ?? "") + " " + (prof.Title ?? "")).ToLowerInvariant();
            if (t.Contains("fabbr") || t.Contains("armaiol")) return Outfit.Fabbro;
            if (t.Contains("oste") || t.Contains("locand") || t.Contains("tavern")) return Outfit.Oste;
            if (t.Contains("guardi") || t.Contains("soldat") || t.Contains("capitan")) return Outfit.Guardia;
            if (t.Contains("nobil") || t.Contains("conte") || t.Contains("sindac") || t.Contains("dama")) return Outfit.Nobile;
            if (t.Contains("contadin") || t.Contains("pastor") || t.Contains("pescat") || t.Contains("allevat")) return Outfit.Contadino;
            if (t.Contains("sacerdot") || t.Contains("prete") || t.Contains("monac") || t.Contains("guarit")) return Outfit.Sacerdote;
            if (t.Contains("mago") || t.Contains("maga") || t.Contains("alchimi")) return Outfit.Mago;
            if (t.Contains("bardo") || t.Contains("cantastorie") || t.Contains("musico")) return Outfit.Cantastorie;
            if (t.Contains("caccia") || t.Contains("ramingo")) return Outfit.Ramingo;
            if (t.Contains("mercant") || t.Contains("bottega") || t.Contains("venditor") || prof.ShopType > 0) return Outfit.Mercante;
            return Outfit.Tunica;
        }

        static int RaceOf(string race)
        {
            string r = (race ?? "").ToLowerInvariant().Trim();
            for (int i = 0; i < RaceNames.Length; i++)
                if (r == RaceNames[i]) return i;
            // Loose names ("elfa", "nana", "gnoma") fall to the closest race; anything else is
            // human.
            if (r.StartsWith("mezzelf")) return 3;
            if (r.StartsWith("elf")) return 1;
            if (r.StartsWith("nan")) return 5;
            if (r.StartsWith("mezzuom") || r.StartsWith("halfling")) return 6;
            if (r.StartsWith("gnom")) return 8;
            if (r.Contains("daruk")) return 7;
            if (r.Contains("nebbia")) return 9;
            if (r.Contains("kalingar")) return 4;
            return 0;
        }

        /// <summary>
        /// FNV-1a of the id: stable across runs, unlike string.GetHashCode, and kept positive.
        /// </summary>
        static int Hash(string s)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in s ?? "") { h ^= c; h *= 16777619; }
                return (int)(h & 0x7fffffff);
            }
        }
    }
}
