/*
 * Marks an object that carries weapon attachments.
 */
public interface IWeaponAttachment
{
}
