/*
 * Turns every child renderer black and stops child particle systems, keeping each renderer's
 * previous material in a parallel list so MakeColorful can put it back and restart the particles.
 * Both methods first drop entries whose GameObject has been destroyed, then restore the saved
 * materials and clear both lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TarvenAnimation : MonoBehaviour
{
	public Material blackMaterial;
	public Light light;

	private List<GameObject> _renderers = new List<GameObject>();
	private List<Material> _defaultMats = new List<Material>();
	/// <summary>
	/// Indices are gathered from highest to lowest, so each RemoveAt leaves the remaining indices,
	/// and the pairing of the two lists, intact.
	/// </summary>
	private List<int> _del = new List<int>();
	public Action onColorfulFinished;

	public void MakeBlack()
	{
		_del.Clear();
		for ( int i = _renderers.Count - 1; i >= 0; i-- )
		{
			if ( !_renderers[i] )
			{
				_del.Add( i );
			}
		}
		foreach ( int d in _del )
		{
			_renderers.RemoveAt( d );
			_defaultMats.RemoveAt( d );
		}
		// Restoring before recapturing stops a repeated call from saving the black material as a
		// renderer's default.
		if ( _renderers.Count != 0 )
		{
			for ( int i = 0; i < _defaultMats.Count; i++ )
			{
				_renderers[i].renderer.material = _defaultMats[i];
			}
			_renderers.Clear();
			_defaultMats.Clear();
		}
		Renderer[] comp = GetComponentsInChildren<Renderer>();
		foreach ( Renderer r in comp )
		{
			_renderers.Add( r.gameObject );
		}
		foreach ( GameObject go in _renderers )
		{
			_defaultMats.Add( go.renderer.material );
			go.renderer.material = blackMaterial;
		}
		foreach ( ParticleSystem p in GetComponentsInChildren<ParticleSystem>() )
		{
			p.Stop();
		}
	}

	public void MakeColorful()
	{
		_del.Clear();
		for ( int i = _renderers.Count - 1; i >= 0; i-- )
		{
			if ( !_renderers[i] )
			{
				_del.Add( i );
			}
		}
		foreach ( int d in _del )
		{
			_renderers.RemoveAt( d );
			_defaultMats.RemoveAt( d );
		}
		// Particles restart only when at least one blackened renderer still exists.
		if ( _renderers.Count > 0 )
		{
			for ( int i = 0; i < _defaultMats.Count; i++ )
			{
				_renderers[i].renderer.material = _defaultMats[i];
			}
			_renderers.Clear();
			_defaultMats.Clear();
			foreach ( ParticleSystem p in GetComponentsInChildren<ParticleSystem>() )
			{
				p.Play();
			}
		}
	}

	private void OnColorfulFinished()
	{
		if ( onColorfulFinished != null )
		{
			onColorfulFinished();
			onColorfulFinished = null;
		}
	}

	public void TurnOnLight()
	{
	}
}
