namespace tk2dRuntime {
	/// <summary>
	/// <para>Implementing this interface allows external systems (3rd party, world building systems etc)</para>
	/// <para>to have their sprites and collider up to date when a build is issued in the editor</para>
	/// </summary>
	public interface ISpriteCollectionForceBuild
	{
		/// <summary>
		/// Test if this object uses a particular sprite collection.
		/// </summary>
		/// <returns>'True' if spriteCollection is used</returns>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);

		/// <summary>
		/// Update all sprites and colliders that use tk2dSpriteCollection.
		/// This is called when a rebuild is issued in the editor.
		/// </summary>
		void ForceBuild();
	}
}
