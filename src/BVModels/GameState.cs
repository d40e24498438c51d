/*
 * The root of the world data: each kind of object sits in its own int-keyed list, GuidControl
 * records the last guids handed out, and camera, audio, time of day and tallies sit alongside.
 * These fields start null until assigned, unlike the inner dictionaries of the lists.
 */
namespace BVModels
{
	public class GameState
	{
		public int guid;
		public GuidControl guidControl;
		public ZoneGridStateList zoneList;
		public BunnyStateList bunnyList;
		public BunnyInteractingList bunnyInteractingList;
		public FurnitureStateList furnitureList;
		public DanceFloorStateList danceFloorList;
		public PlantPatchStateList plantPatchList;
		public BugStateList bugList;
		public GemStateList gemList;
		public QuestStateList questList;
		public GameCamera gameCamera;
		public EggStateList eggList;
		public SeqPopUpStateList seqPopUpList;
		public AudioState audioState;
		public ZoneGridTaggedList zoneTaggedList;
		public int timeOfDay;
		public CountStateList countStateList;
	}
}
