namespace MelleRel.Ui.Navigation
{
    /// <summary>
    /// Decides which <see cref="NavigationPath"/> a page takes when more than one leads away from it.
    /// </summary>
    public enum NavigationTrigger
    {
        Normal,
        OptionalUserRequest
    }
}
