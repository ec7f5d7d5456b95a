namespace iSlash
{
	public static class Config
	{
		public const bool LOAD_DATA_FROM_DOCUMENTS = true;

		/// <summary>
		/// Gap between the screen edge and the UI, in world units.
		/// </summary>
		public const float uiContentMargin = 0.3f;
	}
}
