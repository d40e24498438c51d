/*
 * A popup record: a seqType number, quest and gift IDs, title and dialog text, and an int value.
 */
namespace BVModels
{
	public class SeqPopUpState
	{
		public int guid;
		public int seqType;
		public string questID;
		public string giftID;
		public string titleText;
		public string dialogText;
		public int value;
	}
}
