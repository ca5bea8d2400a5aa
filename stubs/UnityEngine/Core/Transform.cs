// Stand-in for the Unity engine: transforms (hierarchy, local and world pose) and rect transforms, kept as plain data.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable {
	internal Vector3 m_LocalPosition;
	internal Quaternion m_LocalRotation = Quaternion.identity;
	internal Vector3 m_LocalScale = Vector3.one;
	internal Transform m_Parent;
	internal readonly List<Transform> children = new List<Transform>();

	internal Transform() { }

	public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
	public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
	public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

	public Matrix4x4 localToWorldMatrix {
		get {
			Matrix4x4 local = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
			return m_Parent is null ? local : m_Parent.localToWorldMatrix * local;
		}
	}
	public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

	public Vector3 position {
		get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
		set => m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
	}
	public Quaternion rotation {
		get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
		set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
	}
	public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

	public Vector3 up => rotation * Vector3.up;

	public Vector3 TransformPoint(Vector3 position) => localToWorldMatrix.MultiplyPoint3x4(position);
	public Vector3 InverseTransformPoint(Vector3 position) => worldToLocalMatrix.MultiplyPoint3x4(position);
	public Vector3 TransformDirection(Vector3 direction) => rotation * direction;

	// Along the object's own axes, as Unity's default Space.Self.
	public void Translate(Vector3 translation) => position += TransformDirection(translation);
	public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
	public void LookAt(Transform target) => LookAt(target.position);
	public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);

	// Setting parent keeps the world pose, as SetParent(parent, true).
	public Transform parent { get => m_Parent; set => SetParent(value, true); }
	public void SetParent(Transform parent) => SetParent(parent, true);
	public void SetParent(Transform parent, bool worldPositionStays) {
		if (ReferenceEquals(parent, m_Parent)) return;
		Link(parent, worldPositionStays);
		Engine.RefreshTree(gameObject);
	}

	// Reparents without messages; the subtree moves to the parent's scene.
	internal void Link(Transform parent, bool worldPositionStays) {
		Vector3 pos = position, scale = lossyScale;
		Quaternion rot = rotation;
		m_Parent?.children.Remove(this);
		m_Parent = parent;
		if (parent is not null) {
			parent.children.Add(this);
			if (gameObject.scene != parent.gameObject.scene) gameObject.SetScene(parent.gameObject.scene);
		}
		if (!worldPositionStays) return;
		position = pos;
		rotation = rot;
		if (parent is null) {
			m_LocalScale = scale;
		} else {
			Vector3 p = parent.lossyScale;
			m_LocalScale = new Vector3(p.x != 0 ? scale.x / p.x : scale.x, p.y != 0 ? scale.y / p.y : scale.y, p.z != 0 ? scale.z / p.z : scale.z);
		}
	}

	public int childCount => children.Count;
	public Transform GetChild(int index) => children[index];
	public bool IsChildOf(Transform parent) {
		for (Transform t = this; t is not null; t = t.m_Parent)
			if (ReferenceEquals(t, parent)) return true;
		return false;
	}

	// Roots have no sibling order here.
	public void SetSiblingIndex(int index) {
		if (m_Parent is null) return;
		List<Transform> list = m_Parent.children;
		list.Remove(this);
		list.Insert(Mathf.Clamp(index, 0, list.Count), this);
	}
	public void SetAsFirstSibling() => SetSiblingIndex(0);
	public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

	// Over a copy, so a loop may destroy or move children.
	public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
}

public sealed class RectTransform : Transform {
	/// <summary>
	/// Here this is simply the local position's x and y, with no anchors or pivot involved, whereas
	/// Unity measures anchoredPosition from the anchor reference point to the pivot.
	/// </summary>
	public Vector2 anchoredPosition {
		get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
		set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
	}
	public Vector3 anchoredPosition3D { get => m_LocalPosition; set => m_LocalPosition = value; }
	// Unity's default size for a new RectTransform.
	public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
	/// <summary>
	/// Here this is just sizeDelta as width and height; in Unity the rect's size is sizeDelta plus
	/// the span between the anchors, so the two match only while the anchors coincide.
	/// </summary>
	public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
}
