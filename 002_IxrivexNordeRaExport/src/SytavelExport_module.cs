/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace Ixrivex.NordeRa.Export {
public class SytavelExport_module {
  public SytavelExport_module() {
  }
}

}
