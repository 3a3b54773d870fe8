/*
 * Builds the object tree the commands work on and wires it as a loaded scene would: the level is
 * registered globally, the camera and audio objects get their controllers, three effect templates
 * are made inactive under the pool, and the shop, message box and popup panels are built hidden
 * under one UI object. Set writes fields by name, public or not, so private serialized references
 * can be filled. UIManager is added after all the panels, so its Awake finds every one of them
 * already under it.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the game's scene holds, built as Unity would load it; serialized fields are set as the
/// scene file would set them.
/// </summary>
public class Scene
{
	public LevelController level;
	public GameObject camera;
	public PoolManager pool;
	public FlameStrike flameStrike;
	public UIGemsShopPanel shop;
	public UIMessageBoxPanel messageBox;
	public UIParsePopupPanel popupPanel;

	/// <summary>
	/// Throws when the runtime type has no such field; private fields declared on a base class are
	/// not found by this lookup.
	/// </summary>
	public static void Set(object aTarget, string aField, object aValue)
	{
		aTarget.GetType().GetField(aField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(aTarget, aValue);
	}

	/// <summary>
	/// Makes a named game object under aParent, or at the root for null, sets whether it is active,
	/// then adds T to it.
	/// </summary>
	public static T Child<T>(GameObject aParent, string aName, bool anActive = true) where T : Component, new()
	{
		var go = new GameObject(aName);
		go.transform.parent = aParent == null ? null : aParent.transform;
		go.SetActive(anActive);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Templates stay inactive; PoolManager clones them and activates the copy.
	/// </summary>
	static ShurikenEffect EffectTemplate(GameObject aPool, string aName, float aDuration, float aLifetime, bool aLoop)
	{
		var particles = Child<ParticleSystem>(aPool, aName, false);
		particles.duration = aDuration;
		particles.startLifetime = aLifetime;
		particles.loop = aLoop;
		var effect = particles.gameObject.AddComponent<ShurikenEffect>();
		effect.particles = particles;
		return effect;
	}

	public Scene()
	{
		level = Child<LevelController>(null, "Level");
		GlobalManager.currentLevelController = level;
		camera = new GameObject("Camera");
		// The camera's rest position; its x of 0 is what Step checks to tell still from shaking.
		camera.transform.position = new Vector3(0, 10, -8);
		camera.AddComponent<GameCamera>();
		Child<AudioSource>(null, "Audio").gameObject.AddComponent<AudioController>();

		var pool = new GameObject("Pool");
		// Order must follow EffectTypes, since Spawn indexes the templates by enum value: Fireball
		// 0, FlameSplash 1, FlameGround 2.
		var fireball = EffectTemplate(pool, "Fireball", 1, 0.3f, true);
		var splash = EffectTemplate(pool, "FlameSplash", 1, 0.5f, false);
		var ground = EffectTemplate(pool, "FlameGround", 1, 1, true);
		this.pool = pool.AddComponent<PoolManager>();
		this.pool.effectTemplates = new Effect[] { fireball, splash, ground };

		flameStrike = Child<FlameStrike>(null, "FlameStrike");
		flameStrike.detonateSound = new AudioClip { name = "detonate" };

		var ui = new GameObject("UI");
		// Panels start hidden, since IsShown follows the game object's active flag.
		shop = Child<UIGemsShopPanel>(ui, "GemsShop", false);
		shop.gameObject.AddComponent<UIPanel>();
		Set(shop, "labelTitle", Child<UILabel>(shop.gameObject, "Title"));
		Set(shop, "facebookButton", Child<UIButton>(shop.gameObject, "Facebook"));
		Set(shop, "fyberOfferWallButton", Child<UIButton>(shop.gameObject, "OfferWall"));
		Set(shop, "fyberWatchVideoButton", Child<UIButton>(shop.gameObject, "WatchVideo"));
		Set(shop, "offerWallCrystalSpr", new GameObject("OfferWallCrystal"));
		Set(shop, "watchVideoCrystalSpr", new GameObject("WatchVideoCrystal"));
		Set(shop, "faceBookCrystalSpr", new GameObject("FacebookCrystal"));
		var scrollView = Child<UIScrollView>(shop.gameObject, "ScrollView");
		scrollView.gameObject.AddComponent<UIPanel>();
		Set(shop, "scrollView", scrollView);
		Set(shop, "grid", Child<UIGrid>(scrollView.gameObject, "Grid"));

		// The cell template is inactive; a sprite name ending in selected is what PrintShop reads
		// as a selected cell.
		var cell = Child<UIButton>(shop.gameObject, "Cell", false);
		cell.normalSprite = "cell";
		cell.pressedSprite = "cell_selected";
		cell.hoverSprite = "star_cell";
		cell.disabledSprite = "star_cell_selected";
		var item = cell.gameObject.AddComponent<UIGemShopItem>();
		item.labelPrice = Child<UILabel>(cell.gameObject, "Price");
		item.promoObject = new GameObject("Promo");
		item.promoObject.transform.parent = cell.transform;
		item.promoLable = Child<UILabel>(item.promoObject, "PromoLabel");
		item.crystalSprite = Child<UILabel>(cell.gameObject, "Crystal").gameObject;
		item.heartSprite = Child<UILabel>(cell.gameObject, "Heart").gameObject;
		item.starSprite = Child<UILabel>(cell.gameObject, "Star").gameObject;
		Set(shop, "cellObject", cell.gameObject);

		messageBox = Child<UIMessageBoxPanel>(ui, "MessageBox", false);
		messageBox.gameObject.AddComponent<UIPanel>();
		messageBox.labelText = Child<UILabel>(messageBox.gameObject, "Text");
		popupPanel = Child<UIParsePopupPanel>(ui, "Popup", false);
		popupPanel.gameObject.AddComponent<UIPanel>();
		popupPanel.labelHead = Child<UILabel>(popupPanel.gameObject, "Head");
		popupPanel.labelBody = Child<UILabel>(popupPanel.gameObject, "Body");
		// Added once all three panels exist, so its Awake collects each of them.
		ui.AddComponent<UIManager>();
	}
}
