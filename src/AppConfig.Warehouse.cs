/// <summary>Warehouse settings: where asset files come from and whether their downloads are logged.</summary>
public partial class AppConfig {
  public static WarehouseManager.Mode warehouseMode = UseLocalAssets ? WarehouseManager.Mode.EditorOnly : WarehouseManager.Mode.Remote;
  public static bool logWarehouseDownloads = false;
}
