/*
 * Exposes the display attributes of one teletext character as read-only public properties, each
 * forwarding to the matching member of the stored TeletextChar value. Nothing is cached or
 * converted here, so every read returns whatever that value holds.
 */
using System;
using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.Tv
{
  public class TeletextCharacter
  {
    private TeletextChar character;

    /// <summary>
    /// Internal, so instances can only be created inside this assembly; the argument is stored as
    /// given, without checks.
    /// </summary>
    internal TeletextCharacter(TeletextChar aCharacter)
    {
      character = aCharacter;
    }

    public uint BackgroundColor
    {
      get { return character.BackgroundColor; }
    }
    public int Code
    {
      get { return character.Code; }
    }
    public bool Conceal
    {
      get { return character.Conceal; }
    }
    public int DiaMark
    {
      get { return character.DiaMark; }
    }
    public bool DoubleHeight
    {
      get { return character.DoubleHeight; }
    }
    public bool DoubleWidth
    {
      get { return character.DoubleWidth; }
    }
    public bool Flashing
    {
      get { return character.Flashing; }
    }
    public int FlashingFrequency
    {
      get { return character.FlashingFrequency; }
    }
    /// <summary>
    /// Both colors are passed through as the raw uint from TeletextChar, with no conversion.
    /// </summary>
    public uint ForegroundColor
    {
      get { return character.ForegroundColor; }
    }
    public bool LineDoubleHeight
    {
      get { return character.LineDoubleHeight; }
    }
    public bool Underline
    {
      get { return character.Underline; }
    }
    public bool Visible
    {
      get { return character.Visible; }
    }
    public Char WideChar
    {
      get { return character.WideChar; }
    }
  }
}
