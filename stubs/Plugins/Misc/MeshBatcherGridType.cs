// Stand-in for Runtime Mesh Batcher's MeshBatcherGridType (asset-store library, not on NuGet): the grid that
// combined meshes would be split by.
public enum MeshBatcherGridType
{
	Grid2D
}
