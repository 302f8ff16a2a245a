/*
 * Gives access to the scene's cameras. Each is found by its hierarchy path with GameObject.Find on
 * first read and cached after that. A destroyed Unity object compares equal to null, so a cached
 * camera whose object was destroyed, for example by a scene change, is looked up again on the next
 * read. The write-only Enable properties go through the getters, so setting one also does the
 * lookup if needed.
 */
using UnityEngine;


namespace Sword
{
	class CameraManager : Singleton<CameraManager>
	{
        private Camera _backCamera;
        private Camera _frontCamera;
        private Camera _BuildMenuCamera;
        private Camera _UIRootCamera;
        private Camera _NoticeUICamera;

        private Camera _TopUICamera;

        private Camera _GuideCamera;
        private Camera _ErrorCamera;

        public Camera BackCamera
        {
            get
            {
                if (_backCamera == null)
                {
                    // If no object exists at this path, Find returns null and GetComponent throws
                    // a NullReferenceException. The same holds for every getter below.
                    _backCamera = GameObject.Find("MainCamera/BackCamera").GetComponent<Camera>();
                }
                return _backCamera;
            }
        }

        public Camera FrontCamera
        {
            get
            {
                if (_frontCamera == null)
                {
                    _frontCamera = GameObject.Find("MainCamera/FrontCamera").GetComponent<Camera>();
                }
                return _frontCamera;
            }
        }

        public Camera BuildMenuCamera
        {
            get
            {
                if (_BuildMenuCamera == null)
                {
                    _BuildMenuCamera = GameObject.Find("MainCamera/BuildMenuCamera").GetComponent<Camera>();
                }
                return _BuildMenuCamera;
            }
        }

        public Camera UIRootCamera
        {
            get
            {
                if (_UIRootCamera == null)
                {
                    _UIRootCamera = GameObject.Find("ALL_UI/UIRoot/Camera").GetComponent<Camera>();

                }
                return _UIRootCamera;
            }
        }

        public Camera NoticeUICamera
        {
            get
            {
                if (_NoticeUICamera == null)
                {
                    _NoticeUICamera = GameObject.Find("ALL_UI/NoticeUIRoot/Camera").GetComponent<Camera>();
                }
                return _NoticeUICamera;
            }
        }
        public Camera TopUICamera
        {
            get
            {
                if (_TopUICamera == null)
                {
                    _TopUICamera = GameObject.Find("ALL_UI/TopUIRoot/Camera").GetComponent<Camera>();
                }
                return _TopUICamera;
            }
        }

        public Camera GuideCamera
        {
            get
            {
                if (_GuideCamera == null)
                {
                    // Uses the same path as TopUICamera, so both properties return the same
                    // camera, and GuideCameraEnable also switches TopUICamera on or off.
                    _GuideCamera = GameObject.Find("ALL_UI/TopUIRoot/Camera").GetComponent<Camera>();
                }
                return _GuideCamera;
            }
        }

        public Camera ErrorCamera
        {
            get
            {
                if (_ErrorCamera == null)
                {
                    _ErrorCamera = GameObject.Find("ALL_UI/ErrorUIRoot/Camera").GetComponent<Camera>();
                }
                return _ErrorCamera;
            }
        }

        public bool BackCameraEnable
        {
            set
            {
                // Toggles only the Camera component; the camera's GameObject stays active.
                BackCamera.enabled = value;
            }
        }

        public bool FrontCameraEnable
        {
            set
            {
                FrontCamera.enabled = value;
            }
        }

        public bool BuildMenuCameraEnable
        {
            set
            {
                BuildMenuCamera.enabled = value;
            }
        }

        public bool UIRootCameraEnable
        {
            set
            {
                UIRootCamera.enabled = value;
            }
        }

        public bool NoticeUICameraEnable
        {
            set
            {
                NoticeUICamera.enabled = value;
            }
        }

        public bool TopUICameraEnable
        {
            set
            {
                TopUICamera.enabled = value;
            }
        }

        public bool GuideCameraEnable
        {
            set
            {
                GuideCamera.enabled = value;
            }
        }

        public bool ErrorCameraEnable
        {
            set
            {
                ErrorCamera.enabled = value;
            }
        }
	}
}
