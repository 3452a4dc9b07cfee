/*
 * Static registry of the game's data assets, shared by all callers. Each field pairs a data type
 * with a path string under DATA/ through ResourcesObj, and other code reads the asset through that
 * object, as LoadingScreen does with tipsData.Get. The assets cover game rules, content catalogs,
 * UI colors, sounds, score values and ads settings. Static field initializers run once, before any
 * DataCenter field is first used, so every caller shares the same ResourcesObj instances for the
 * life of the program. Renaming or moving an asset means changing its path string here.
 */
using ElsaFen.Ads;
using ElsaFen.ColorPalette;
using ElsaFen.Data;
using PlanetWars.Data;
using PlanetWars.Data.Tips;
using PlanetWars.GUI;
using PlanetWars.Sounds;

public class DataCenter
{	
	public static ResourcesObj<CoreData> coreData = new ResourcesObj<CoreData>("DATA/GAME_CORE_DATA");
	public static ResourcesObj<Universe> universe = new ResourcesObj<Universe>("DATA/UNIVERSE");
    public static ResourcesObj<ShipsDatabase> shipsDatabase = new ResourcesObj<ShipsDatabase>("DATA/SHIPS_DATABASE");
    public static ResourcesObj<WeaponsDatabase> weaponsDatabase = new ResourcesObj<WeaponsDatabase>("DATA/WEAPONS_DATABASE");
    public static ResourcesObj<PlayerLevels> playerLevels = new ResourcesObj<PlayerLevels>("DATA/PLAYER_LEVELS");
    public static ResourcesObj<TiersDatabase> tiersDatabase = new ResourcesObj<TiersDatabase>("DATA/TIERS_DATABASE");
    public static ResourcesObj<ShopDatabase> shopDatabase = new ResourcesObj<ShopDatabase>("DATA/SHOP_DATABASE");
    public static ResourcesObj<BannersDatabase> bannersDatabase = new ResourcesObj<BannersDatabase>("DATA/BANNERS_DATABASE");
    public static ResourcesObj<TipsData> tipsData = new ResourcesObj<TipsData>("DATA/TIPS_DATA");
    public static ResourcesObj<Global_UI_Colors> globalColors = new ResourcesObj<Global_UI_Colors>("DATA/GLOBAL_UI_COLORS");
    public static ResourcesObj<SoundsDatabase> soundsDatabase = new ResourcesObj<SoundsDatabase>("DATA/SOUNDS_DATABASE");
    public static ResourcesObj<TrophiesDatabase> trophiesDatabase = new ResourcesObj<TrophiesDatabase>("DATA/TROPHIES_DATABASE");
    public static ResourcesObj<ArtifactsDatabase> artifactDatabase = new ResourcesObj<ArtifactsDatabase>("DATA/ARTIFACTS_DATABASE");
    public static ResourcesObj<UpdateDatabase> updateDatabase = new ResourcesObj<UpdateDatabase>("DATA/UPDATE_DATABASE");
    public static ResourcesObj<ArenasDatabase> arenasDatabase = new ResourcesObj<ArenasDatabase>("DATA/ARENAS_DATABASE");

	public static ResourcesObj<AdsSettings> adsSettings = new ResourcesObj<AdsSettings>("DATA/ADS_SETTINGS");
	public static ResourcesObj<GlobalScoreValues> globalScoreValues = new ResourcesObj<GlobalScoreValues>("DATA/GLOBAL_SCORE_VALUES");
    public static ResourcesObj<PaletteSet> paletteSet = new ResourcesObj<PaletteSet>("DATA/PALETTE_SET");
}
