/*
 * A popup that the back button can close; it registers with BackButton.AddPopup while open.
 */
public interface IPopup
{
    void RemovePopup();
}
