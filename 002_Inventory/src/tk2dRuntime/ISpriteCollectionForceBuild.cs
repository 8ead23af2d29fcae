/*
 * Declares a check of whether a given tk2dSpriteCollectionData is used, plus a parameterless
 * ForceBuild.
 */
namespace tk2dRuntime
{
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}
