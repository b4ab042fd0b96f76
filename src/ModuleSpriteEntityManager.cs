/*
 * Keeps one shared, reference-counted ModuleSpriteEntity per file name in a static Hashtable.
 * LoadAuroraSprite first asks GetSpriteEntity, which raises the count on a cache hit. On a miss it
 * parses the file, builds meshes, stores the entity and raises its count. Each RemoveSpriteEntity
 * call lowers the count and disposes and drops the entry at zero, while RemoveAll disposes every
 * entry whatever its count.
 */
using UnityEngine;
using System.Collections;

public class ModuleSpriteEntityManager
{
	/// <summary>
	/// Load ModuleSpriteEntity
	/// </summary>
	/// <param name="spriteFilename"></param>
	/// <returns></returns>
	public static ModuleSpriteEntity LoadAuroraSprite(string spriteFilename)
	{
		// check if it already load the file
		ModuleSpriteEntity spr = GetSpriteEntity(spriteFilename);

		if (spr == null)
		{

			spr = AuroraSpriteParser.FromFile(spriteFilename);
			if (spr == null)
			{
				Debug.Log("Cannot load the file");
				return null;
			}
			// Meshes are built before the entity is stored, so every cached entry is ready for
			// drawing.
			spr.GenerateMeshes();

			// Hashtable.Add throws on a duplicate key, so any existing entry under this name is
			// removed first.
			if (_sprEntityDic.ContainsKey(spriteFilename))
			{
				_sprEntityDic.Remove(spriteFilename);
			}
			_sprEntityDic.Add(spriteFilename, spr);

			if (spr != null)
				spr.RefCount++;
		}

		return spr;
	}

	public static ModuleSpriteEntity GetSpriteEntity(string spriteFilename)
	{
		if (_sprEntityDic.ContainsKey(spriteFilename))
		{
			ModuleSpriteEntity spr = (ModuleSpriteEntity)_sprEntityDic[spriteFilename];
			spr.RefCount++;
			return spr;
		}
		return null;
	}

	public static bool RemoveSpriteEntity(string spriteFilename)
	{
		if (_sprEntityDic.ContainsKey(spriteFilename))
		{
			ModuleSpriteEntity spr = (ModuleSpriteEntity)_sprEntityDic[spriteFilename];
			spr.RefCount--;
			// Disposal happens only when the count reaches exactly zero; each load or lookup
			// should be matched by one remove.
			if (spr.RefCount == 0)
			{
				spr.Dispose();
				_sprEntityDic.Remove(spriteFilename);
			}
			
			return true;
		}

		return false;
	}

	public static void RemoveAll()
	{
		ICollection coll = _sprEntityDic.Values;
		foreach (ModuleSpriteEntity spr in coll)
		{
			spr.Dispose();
		}

		_sprEntityDic.Clear();
	}

	private static Hashtable _sprEntityDic = new Hashtable();    
}
