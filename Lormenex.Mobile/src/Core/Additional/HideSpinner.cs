namespace Lormenex.Mobile.Core.Additional;

/// <summary>
/// Message that tells the pages to stop the busy indicators of their period controls.
/// </summary>
public sealed class HideSpinner
{
}
