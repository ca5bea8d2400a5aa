using System;
using PlayerSetup;
using Random = UnityEngine.Random;

/// <summary>
/// The catalogue of cosmetics. Nothing picks one yet, so the current pick of each kind is the
/// first; ghosts wear a random pick.
/// </summary>
public class ShopData {
	public static readonly ShopData Instance = new ShopData ();

	private Frame[] frames = { new Frame { id = "Frame1" }, new Frame { id = "Frame2" } };
	private Wheel[] wheels = { new Wheel { id = "Wheel1" }, new Wheel { id = "Wheel2" } };
	private Exhaust[] exhausts = { new Exhaust { id = "Exhaust1" }, new Exhaust { id = "Exhaust2" } };
	private Head[] heads = { new Head { id = "Head1" }, new Head { id = "Head2" } };
	private Helmet[] helmets = { new Helmet { id = "Helmet1" }, new Helmet { id = "Helmet2" } };
	private Outfit[] outfits = { new Outfit { id = "Outfit1" }, new Outfit { id = "Outfit2" } };
	private Armour[] armours = { new Armour { id = "Armour1" }, new Armour { id = "Armour2" } };

	public Frame GetCurrentFrame () { return frames[0]; }
	public Wheel GetCurrentWheel () { return wheels[0]; }
	public Exhaust GetCurrentExhaust () { return exhausts[0]; }
	public Head GetCurrentHead () { return heads[0]; }
	public Helmet GetCurrentHelmet () { return helmets[0]; }
	public Outfit GetCurrentOutfit () { return outfits[0]; }
	public Armour GetCurrentArmour () { return armours[0]; }

	public Wheel GetRandomWheel () { return Pick (wheels); }
	public Exhaust GetRandomExhaust () { return Pick (exhausts); }
	public Head GetRandomHead () { return Pick (heads); }
	public Helmet GetRandomHelmet () { return Pick (helmets); }
	public Outfit GetRandomOutfit () { return Pick (outfits); }
	public Armour GetRandomArmour () { return Pick (armours); }

	public Frame GetFrame (string id) { return Find (frames, id); }
	public Wheel GetWheel (string id) { return Find (wheels, id); }
	public Head GetHead (string id) { return Find (heads, id); }
	public Helmet GetHelmet (string id) { return Find (helmets, id); }
	public Outfit GetOutfit (string id) { return Find (outfits, id); }
	public Armour GetArmour (string id) { return Find (armours, id); }

	private static T Pick<T> (T[] items) {
		return items[Random.Range (0, items.Length)];
	}

	private static T Find<T> (T[] items, string id) where T : Item {
		return Array.Find (items, i => i.id == id);
	}
}
